/*
 * On interaction, stops the player's movement and opens the assigned computer UI; with none
 * assigned it does nothing.
 */
using UnityEngine;

public class ComputerInteractable : MonoBehaviour, IInteractable
{
    [SerializeField] private ComputerUIManager _uiManager;

    public void Interact()
    {
        if (_uiManager)
        {
            GameManager.Instance.PlayerManager.GetComponent<PlayerMover>().Stop();
            
            _uiManager.Open();
        }
    }
}
