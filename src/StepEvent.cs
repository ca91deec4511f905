/*
 * Plays this object's AudioSource on each Step call with the pitch randomized between 0.95 and
 * 1.05, so repeated sounds vary slightly.
 */
using UnityEngine;

public class StepEvent : MonoBehaviour
{
    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }
    
    public void Step()
    {
        audioSource.pitch = Random.Range(0.95f, 1.05f);
        audioSource.Play();
    }
}
