/*
 * Two-door button puzzle. Main-button presses are counted: reaching _buttonGoal opens the main
 * door and lights the main bulb, and the step back to one below closes it again. The secondary
 * button opens or closes its door and bulbs on every press or release, without counting. On
 * opening, each door plays a 0.8 s segment starting 0.5 s into its clip, and on closing it plays
 * the clip from 4.5 s; each door keeps its own stop coroutine handle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Room06 : MonoBehaviour
{
    [SerializeField] private int _buttonGoal = 2;
    [SerializeField] private Animator _secondaryDoorAnimator;
    [SerializeField] private Animator _mainDoorAnimator;
    public List<LightBulb> SecondaryLightBulbs;
    public LightBulb MainLightBulb;
    [SerializeField] private AudioSource mainDoorAudioSource;
    [SerializeField] private AudioSource secondaryDoorAudioSource;

    private int _buttonPressedCount = 0;
    private Coroutine _mainDoorAudioStop;
    private Coroutine _secondaryDoorAudioStop;

    public void OnMainButtonPressed()
    {
        _buttonPressedCount++;
        // Each press at or above the goal reruns the opening and starts another stop coroutine,
        // overwriting the stored handle.
        if (IsGoalAchieved())
        {
            OpenDoor(_mainDoorAnimator);
            MainLightBulb.TurnOn();
            mainDoorAudioSource.time = 0.5f;
            _mainDoorAudioStop = StartCoroutine(StopAudioAtTime(mainDoorAudioSource, 0.8f));
        }
    }

    public void OnMainButtonUnpressed()
    {
        _buttonPressedCount--;
        // With goal 2, releasing 2→1 closes the main door, while 1→0 does nothing.
        if (_buttonPressedCount == _buttonGoal - 1)
        {
            CloseDoor(_mainDoorAnimator);
            MainLightBulb.TurnOff();
            if (mainDoorAudioSource.isPlaying)
            {
                mainDoorAudioSource.Stop();
                // Cancels only this door's pending stop; the secondary door's stays.
                StopCoroutine(_mainDoorAudioStop);
            }
            mainDoorAudioSource.time = 4.5f;
            mainDoorAudioSource.Play();
        }
    }

    public void OnSecondaryButtonPressed()
    {
        OpenDoor(_secondaryDoorAnimator);
        foreach (var bulb in SecondaryLightBulbs)
            bulb.TurnOn();
        secondaryDoorAudioSource.time = 0.5f;
        _secondaryDoorAudioStop = StartCoroutine(StopAudioAtTime(secondaryDoorAudioSource, 0.8f));
    }

    public void OnSecondaryButtonUnpressed()
    {
        CloseDoor(_secondaryDoorAnimator);
        foreach (var bulb in SecondaryLightBulbs)
            bulb.TurnOff();
        if (secondaryDoorAudioSource.isPlaying)
        {
            secondaryDoorAudioSource.Stop();
            // Cancels the pending stop so it cannot cut off the closing sound that starts below.
            StopCoroutine(_secondaryDoorAudioStop);
        }
        secondaryDoorAudioSource.time = 4.5f;
        secondaryDoorAudioSource.Play();
    }

    private void OpenDoor(Animator animator)
    {
        animator.SetBool("isOpen", true);
    }

    private void CloseDoor(Animator animator)
    {
        animator.SetBool("isOpen", false);
    }

    private bool IsGoalAchieved()
    {
        return _buttonPressedCount >= _buttonGoal;
    }

    private IEnumerator StopAudioAtTime(AudioSource audioSource, float time)
    {
        audioSource.Play();
        yield return new WaitForSeconds(time);
        // WaitForSeconds uses scaled time, so a timeScale of 0 holds the stop back.
        if (audioSource.isPlaying)
            audioSource.Stop();
    }
}
