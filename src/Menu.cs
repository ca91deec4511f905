/*
 * Wires the main menu buttons in Awake: Start loads the Demo scene and Exit quits the application.
 */
using UnityEngine;
using UnityEngine.UI;



public class Menu : MonoBehaviour
{
    [Header("UI Buttons")]
    public Button StartButton;
    public Button ExitButton;
    public Button SettingButton;

    private void Awake() {
        StartButton.onClick.AddListener(() =>
        {
            Loader.LoadScene(Loader.Scene.Demo);
        });
        
        ExitButton.onClick.AddListener(() =>
        {
            // Application.Quit has no effect inside the editor.
            Application.Quit();
        });
        SettingButton.onClick.AddListener(() =>
        {
            SetSettingsUI();
        });
    }

    private void SetSettingsUI()
    {
        return;
    }

}
