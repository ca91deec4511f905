/*
 * On Interact, has GameManager seat the player on the spaceship and fires the Flight trigger on
 * the animator.
 */
using UnityEngine;

public class SpaceShip : MonoBehaviour, IInteractable
{
    [SerializeField] private Animator _animator;
    
    public void Interact()
    {
        GameManager.Instance.SeatOnSpaceship();
        _animator.SetTrigger("Flight");
    }
}
