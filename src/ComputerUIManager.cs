/*
 * Switches the player between world control and a computer's desktop canvas. Open hands control to
 * the UI through GameManager's camera switcher and input controller, turns off this object's
 * outline, hides the HUD, disables the listed player components, frees the cursor and optionally
 * pauses time. Close reverses each of these steps, and Escape routes to Close. The _isOpen flag
 * turns repeated calls into no-ops.
 */
using UnityEngine;

public class ComputerUIManager : MonoBehaviour
{
    [Header("UI")]
    [SerializeField] private Canvas _rootCanvas;          // сам Canvas ComputerUI
    [SerializeField] private GameObject _desktopPanel;       // панель рабочего стола
    [SerializeField] private GameObject _hudToHide;          // панели отключить

    [Header("Отключаемые компоненты игрока")]
    [SerializeField] private MonoBehaviour[] componentsToDisable;

    [SerializeField] private bool _pauseGame = true;

    private GameManager _gameManager;
    private bool _isOpen;

    private void Awake()
    {
        // The canvas starts hidden and is shown only by Open.
        if (_rootCanvas) _rootCanvas.enabled = false;
    }

    private void Start()
    {
        _gameManager = GameManager.Instance;
    }

    public void Open()
    {
        // Without this guard, a second Open would call SwitchState and DisableInput again and
        // subscribe OnEscape twice.
        if (_isOpen) return;
        _isOpen = true;

        _gameManager.CinemachineSwitcher.SwitchState();
        _gameManager.InputController.DisableInput();
        // Other scripts read CurrentComputer while the screen is open, for example to find the
        // AudioSource for click sounds.
        _gameManager.CurrentComputer = gameObject;

        OutlineByRenderingLayer.SetOutlined(gameObject, false);

        if (_rootCanvas) _rootCanvas.enabled = true;
        if (_desktopPanel) _desktopPanel.SetActive(true);
        if (_hudToHide) _hudToHide.SetActive(false);

        foreach (var comp in componentsToDisable)
            if (comp) comp.enabled = false;

        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        if (_pauseGame) Time.timeScale = 0f;

        _gameManager.InputController.EscapePressed += OnEscape;
    }

    /// <summary>Закрывает экран ПК и восстанавливает игрока</summary>
    public void Close()
    {
        if (!_isOpen) return;
        _isOpen = false;

        _gameManager.CinemachineSwitcher.SwitchState();
        _gameManager.InputController.EnableInput();
        _gameManager.CurrentComputer = null;
        OutlineByRenderingLayer.SetOutlined(gameObject, true);

        if (_rootCanvas) _rootCanvas.enabled = false;
        if (_hudToHide) _hudToHide.SetActive(true);

        foreach (var comp in componentsToDisable)
            if (comp) comp.enabled = true;

        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;

        // Restores timeScale to 1, not to whatever it was before Open.
        if (_pauseGame) Time.timeScale = 1f;

        _gameManager.InputController.EscapePressed -= OnEscape;
    }

    public void OnEscape()
    {
        Close();
    }
}
