/*
 * While isActive is set, opens and closes a door Animator as the player enters and leaves. Opening
 * plays one audio clip from 0.5 s for 0.75 s; closing plays it from 4.5 s on.
 */
using System.Collections;
using UnityEngine;

public class DoorTrigger : MonoBehaviour
{
    [SerializeField]private Animator doorAnimator;
    public bool isActive = false;
    [SerializeField] private AudioSource audioSource;

    private void OnTriggerEnter(Collider other)
    {
        if (isActive && other.CompareTag("Player"))
        {
            doorAnimator.SetBool("isOpen", true);
            audioSource.time = 0.5f;
            StartCoroutine(StopAudioAtTime(0.75f));
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (isActive && other.CompareTag("Player"))
        {
            doorAnimator.SetBool("isOpen", false);
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
                // Stopping coroutines keeps a pending stop from the opening sound from cutting off
                // the closing one.
                StopAllCoroutines();
            }
            audioSource.time = 4.5f;
            audioSource.Play();
        }
    }

    private IEnumerator StopAudioAtTime(float time)
    {
        audioSource.Play();
        yield return new WaitForSeconds(time); // Ждём до нужного момента
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }
    }
}
