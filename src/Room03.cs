/*
 * Counts plugged wires and drives the door Animator's isOpen bool: with the default goal of 4, the
 * fourth plug opens the door, and any unplug that leaves the count below 4 closes it.
 */
using UnityEngine;

public class Room03 : MonoBehaviour
{
    [SerializeField] private int _wirePlugGoal = 4;
    [SerializeField] private Animator _doorAnimator;

    private int _wirePluggedCount = 0;

    public void OnWirePlugged()
    {
        _wirePluggedCount++;
        if (IsGoalAchieved())
        {
            OpenDoor();
        }
    }

    public void OnWireUnplugged()
    {
        _wirePluggedCount--;
        // A door that is already closed still gets false again.
        if (IsGoalAchieved() == false)
        {
            CloseDoor();
        }
    }

    private void OpenDoor()
    {
        _doorAnimator.SetBool("isOpen", true);
    }

    private void CloseDoor()
    {
        _doorAnimator.SetBool("isOpen", false);
    }

    private bool IsGoalAchieved()
    {
        return _wirePluggedCount >= _wirePlugGoal;
    }
}
