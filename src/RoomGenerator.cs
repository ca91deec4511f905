/*
 * Generator puzzle: once the plug count reaches the goal, it activates the listed objects, enables
 * the door trigger, enables and lights each bulb, calls StopFly on the player's PlayerMover and
 * plays its sound. Unplugging only lowers the count and reverts none of this.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomGenerator : MonoBehaviour
{
    [SerializeField] private GameObject[] gameObjectsToActivate;
    [SerializeField] private DoorTrigger doorTrigger;

    [SerializeField] private int _wirePlugGoal = 2;
    [SerializeField] private LightBulb[] lightBulbs;
    [SerializeField] private AudioSource audioSource;

    private int _wirePluggedCount = 0;

    public void OnWirePlugged()
    {
        _wirePluggedCount++;
        // Any plug while the count is at or above the goal runs TurnOnGenerator again.
        if (IsGoalAchieved())
        {
            TurnOnGenerator();
        }
    }

    public void OnWireUnplugged()
    {
        _wirePluggedCount--;
        IsGoalAchieved();
    }

    private void TurnOnGenerator()
    {
        foreach (var obj in gameObjectsToActivate)
        {
            obj.SetActive(true);
        }
        doorTrigger.isActive = true;
        foreach (var bulb in lightBulbs)
        {
            bulb.Enabled = true;
            bulb.TurnOn();
        }
        GameManager.Instance.PlayerManager.GetComponent<PlayerMover>().StopFly();
        audioSource.Play();
    }

    private bool IsGoalAchieved()
    {
        return _wirePluggedCount >= _wirePlugGoal;
    }
}
