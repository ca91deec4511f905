/*
 * Logs a message and destroys its own object when interacted with.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class DemoInteractable : MonoBehaviour, IInteractable
{
    public void Interact()
    {
        Debug.Log("Interact");
        
        Destroy(gameObject);
    }
}
