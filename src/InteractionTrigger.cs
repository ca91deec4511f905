/*
 * Registers this object's IInteractable with the player's PlayerManager when the Player enters the
 * trigger, and clears it on exit. An interact press then reaches this object.
 */
using UnityEngine;

public class InteractionTrigger : MonoBehaviour
{
    private IInteractable _interactable;
    
    private GameManager _gameManager;
    
    void Start()
    {
        _interactable = GetComponent<IInteractable>();
        _gameManager = GameManager.Instance;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            Debug.Log("Triggered");
            _gameManager.PlayerManager.SetInteractable(_interactable);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // Exit clears whatever is registered, even if another trigger set it after this one.
            _gameManager.PlayerManager.ClearInteractable();
        }
    }
}
