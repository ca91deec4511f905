using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Tracks nearby takeables and the current interactable, and decides what one interact press does.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    public bool IsAnchored;
    
    public float MaxAnchorDistance;

    public Vector3 AnchorPosition;
    
    private IInteractable _interactable;
    
    private bool _isHandsEmpty = true;
    
    private HashSet<ITakeable> _takeables = new HashSet<ITakeable>();

    private ITakeable _takenItem;
    
    [SerializeField]
    private Animator _animator;

    [SerializeField]
    private AudioClip _clipInteract;
    
    [SerializeField]
    private AudioSource _audioSource;
    
    public void Interact()
    {
        // Full hands act on the takeable in hand. Empty hands take one in range; HashSet order is
        // unspecified, so with several in range any one of them may be chosen.
        var takeable = _isHandsEmpty ? _takeables.LastOrDefault() : _takenItem;
        // Branch order matters. Empty hands take; full hands use if allowed, otherwise drop. Only
        // with empty hands and no takeable in range does the interactable get the press.
        if (takeable != null && _isHandsEmpty)
        {
            takeable.Take();
            _takenItem = takeable;
            _isHandsEmpty = false;
            _animator.SetTrigger("interact");
            _audioSource.PlayOneShot(_clipInteract);
        } 
        else if (takeable != null && takeable.IsUseAvailable())
        {
            takeable.Use();
            _isHandsEmpty = true;
            _animator.SetTrigger("interact");
            _audioSource.PlayOneShot(_clipInteract);
        }
        else if (takeable != null && !takeable.IsUseAvailable())
        {
            takeable.Drop();
            _isHandsEmpty = true;
            _animator.SetTrigger("interact");
            _audioSource.PlayOneShot(_clipInteract);
        }
        else
        {
            // With no interactable registered, the press does nothing.
            _interactable?.Interact();
        }
    }

    public void SetInteractable(IInteractable interactable)
    {
        _interactable = interactable;
    }

    public void ClearInteractable()
    {
        _interactable = null;
    }

    public void SetTakeable(ITakeable takeable)
    {
        // Registering the same takeable twice has no effect.
        _takeables.Add(takeable);
    }
    
    public void RemoveTakeable(ITakeable takeable)
    {
        _takeables.Remove(takeable);
    }

    public void StartAnimation()
    {
        _animator.SetTrigger("start");
    }
}
