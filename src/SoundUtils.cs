/*
 * Wrappers that forward to an AudioSource only when it exists, using Unity's object truthiness so
 * a destroyed source also counts as missing.
 */
using UnityEngine;

public static class SoundUtils
{
    public static void PlayOneShot(AudioSource audioSource, AudioClip audioClip)
    {
        if (audioSource)
            audioSource.PlayOneShot(audioClip);
    }

    public static void Play(AudioSource audioSource)
    {
        if (audioSource)
            audioSource.Play();
    }

    public static void Stop(AudioSource audioSource)
    {
        if (audioSource)
            audioSource.Stop();
    }
}
