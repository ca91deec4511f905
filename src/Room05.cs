/*
 * Wire puzzle: reaching the plug goal opens the door, turns on the bulb and plays a short door
 * sound, and falling back below the goal closes the door, turns off the bulb and plays the closing
 * sound. ChangeButtonState toggles a separate button sound.
 */
using System.Collections;
using UnityEngine;

public class Room05 : MonoBehaviour
{
    [SerializeField] private int _wirePlugGoal = 3;

    [SerializeField] private LightBulb _lightBulb;
    [SerializeField] private AudioSource _buttonAudioSource;
    [SerializeField] private AudioSource doorAudioSource;
    [SerializeField] private Animator _doorAnimator;
    [SerializeField] private bool _buttonIsEnabled { get; set; }

    private int _wirePluggedCount = 0;

    public void OnWirePlugged()
    {
        _wirePluggedCount++;
        if (IsGoalAchieved())
        {
            OpenDoor();
            _lightBulb.TurnOn();
        }
    }

    public void OnWireUnplugged()
    {
        _wirePluggedCount--;
        // Closes only on the exact step from the goal to one below it: with goal 3, unplugging 3→2
        // closes the door, while 2→1 changes nothing.
        if (_wirePluggedCount == _wirePlugGoal - 1)
        {
            CloseDoor();
            _lightBulb.TurnOff();
        }
    }

    public void ChangeButtonState()
    {
        _buttonIsEnabled = !_buttonIsEnabled;
        if (_buttonIsEnabled) SoundUtils.Play(_buttonAudioSource);
        else SoundUtils.Stop(_buttonAudioSource);
    }

    private void OpenDoor()
    {
        _doorAnimator.SetBool("isOpen", true);
        // Plays from 0.5 s into the clip until the coroutine stops it 0.8 s later.
        doorAudioSource.time = 0.5f;
        StartCoroutine(StopAudioAtTime(0.8f));
    }

    private void CloseDoor()
    {
        _doorAnimator.SetBool("isOpen", false);
        if (doorAudioSource.isPlaying)
        {
            doorAudioSource.Stop();
            // Cancels the pending stop so it cannot cut off the closing sound; this stops every
            // coroutine on this component.
            StopAllCoroutines();
        }
        doorAudioSource.time = 4.5f;
        doorAudioSource.Play();
    }

    private bool IsGoalAchieved()
    {
        return _wirePluggedCount >= _wirePlugGoal;
    }

    private IEnumerator StopAudioAtTime(float time)
    {
        doorAudioSource.Play();
        yield return new WaitForSeconds(time);
        if (doorAudioSource.isPlaying)
            doorAudioSource.Stop();
    }
}
