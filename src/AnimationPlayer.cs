/*
 * Fires an Animator trigger by its hashed id and re-raises a completion callback as an event that
 * other components subscribe to.
 */
using System;
using UnityEngine;

public class AnimationPlayer : MonoBehaviour
{
    [SerializeField] private Animator _animator;

    public event Action AnimationCompleted;

    public void Play(int animationHash)
    {
        Debug.Log(animationHash);
        
        _animator.SetTrigger(animationHash);
    }

    private void OnAnimationCompleted() 
    {
        AnimationCompleted?.Invoke();
    }
}
