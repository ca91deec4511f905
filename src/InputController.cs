/*
 * Turns Input System action callbacks into player actions and events. Movement and interaction go
 * to the Player's PlayerMover and PlayerManager, but only while input is enabled. Escape and the
 * left and right mouse buttons are re-raised as C# events whatever that flag says. Start disables
 * input regardless of the serialized value, so movement and interaction are ignored until
 * EnableInput is called.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class InputController : MonoBehaviour
{
    public event System.Action EscapePressed;
    public event System.Action LMBPressed;
    public event System.Action RMBPressed;

    [SerializeField] 
    private bool _isInputEnabled;

    private PlayerMover _playerMover;
    private PlayerManager _playerManager;

    private Vector2 _currentInput;

    private void Start()
    {
        // Needs an object tagged Player that carries both PlayerManager and PlayerMover; the
        // references are cached once here.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        _playerManager = player.GetComponent<PlayerManager>();
        _playerMover = player.GetComponent<PlayerMover>();
        DisableInput();
    }

    public void OnMove(InputAction.CallbackContext context)
    {
        if (!_isInputEnabled)
        {
            return;
        }
        // Started and Performed both update the direction, so changing the stick while it is held
        // keeps steering. The 2D input maps onto the XZ plane, e.g. (0.5, 1) becomes (0.5, 0, 1).
        if (context.phase == InputActionPhase.Started || context.phase == InputActionPhase.Performed)
        {
            _currentInput = context.ReadValue<Vector2>();
            var direction = new Vector3(_currentInput.x, 0, _currentInput.y);
            _playerMover.StartMoving(direction);
            return;
        }
        // On release the stored input is cleared and the mover is halted.
        if (context.phase == InputActionPhase.Canceled)
        {
            _currentInput = Vector2.zero;
            _playerMover.Stop();
        }
    }

    public void OnInteraction(InputAction.CallbackContext context)
    {
        if (!_isInputEnabled)
        {
            return;
        }
        if (context.phase == InputActionPhase.Started)
        {
            _playerManager.Interact();
        }
    }
    
    public void OnEscape(InputAction.CallbackContext context)
    {
        if (context.phase == InputActionPhase.Started)
        {
            EscapePressed?.Invoke();
        }
    }
    
    public void OnLMB(InputAction.CallbackContext context)
    {
        if (context.phase == InputActionPhase.Started)
        {
            LMBPressed?.Invoke();
        }
    }
    
    public void OnRMB(InputAction.CallbackContext context)
    {
        if (context.phase == InputActionPhase.Started)
        {
            RMBPressed?.Invoke();
        }
    }

    public void EnableInput()
    {
        _isInputEnabled = true;
    } 
    
    public void DisableInput()
    {
        _isInputEnabled = false;
    }
}
