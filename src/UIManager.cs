/*
 * Drives the main, pause and settings menus, the mixer volumes, the language choice and a
 * full-screen black fade. Awake keeps the first instance in the static field and destroys any
 * later copy. Menu handlers switch the three serialized panel objects on and off. The fade pair
 * activates the image, animates its alpha in a coroutine, and deactivates it only when a fade-out
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    [SerializeField] private GameObject MainMenuObject;
    [SerializeField] private GameObject SettingsMenuObject;
    [SerializeField] private AudioMixer audioMixer;
    [SerializeField] private Slider musicSlider;
    [SerializeField] private Slider soundSlider;
    [SerializeField] private GameObject PauseObject;
    [SerializeField] private Image blackScreen;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    private void Start()
    {
        Cursor.lockState = CursorLockMode.None;
    }

    public void NewGame()
    {
        // Starting a game locks the cursor, undoing the unlocked state set in Start, then hands
        // off to GameManager and deactivates this manager's own object.
        Cursor.lockState = CursorLockMode.Locked;
        MainMenuObject.SetActive(false);
        GameManager.Instance.NewGame();
        gameObject.SetActive(false);
    }

    public void Continue()
    {
        MainMenuObject.SetActive(false);
        PauseObject.SetActive(false);
        SettingsMenuObject.SetActive(false);
    }

    public void Settings()
    {
        MainMenuObject.SetActive(false);
        PauseObject.SetActive(false);
        SettingsMenuObject.SetActive(true);
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void BackFromSettings()
    {
        SettingsMenuObject.SetActive(false);
        MainMenuObject.SetActive(true);
    }

    public void ChangeLanguage(int value)
    {
        switch (value)
        {
            // Only 0 and 1 are forwarded; any other value leaves the language unchanged.
            case 0:
                LocalizationManager.instance.SetLanguage(0);
                break;
            case 1:
                LocalizationManager.instance.SetLanguage(1);
                break;
        }
    }

    public void OnChangeMusicVolume()
    {
        // Converts the linear slider value to a logarithmic mixer level, e.g. 1 gives 0 and 0.1
        // gives Log10(0.1) * 30 = -30.
        audioMixer.SetFloat("MusicVolume", Mathf.Log10(musicSlider.value) * 30);
    }

    public void OnChangeSoundsVolume()
    {
        audioMixer.SetFloat("SoundsVolume", Mathf.Log10(soundSlider.value) * 30);
    }

    public void Pause()
    {
        PauseObject.SetActive(true);
    }

    public void StartBlackScreen(float duration)
    {
        // The image is activated here because the coroutine only changes its color, and
        // BlackScreenEnd deactivates it after each fade-out.
        blackScreen.gameObject.SetActive(true);
        StartCoroutine(BlackScreenStart(duration));
    }

    public void EndBLackScreen(float duration)
    {
        StartCoroutine(BlackScreenEnd(duration));
    }

    private IEnumerator BlackScreenStart(float duration = 1f)
    {
        float elapsedTime = 0f;

        // Alpha is clamped, so a last frame that overshoots the duration still ends at 1; with
        // duration 2 and frames of 0.5 it steps 0.25, 0.5, 0.75, 1. A duration of zero or less
        // skips the loop, and the line after it still sets full opacity.
        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            float alpha = Mathf.Clamp01(elapsedTime / duration);
            blackScreen.color = new Color(0, 0, 0, alpha);
            yield return null;
        }

        blackScreen.color = new Color(0, 0, 0, 1);
    }

    private IEnumerator BlackScreenEnd(float duration = 1f)
    {
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            float alpha = Mathf.Clamp01(elapsedTime / duration);
            blackScreen.color = new Color(0, 0, 0, 1 - alpha);
            yield return null;
        }

        blackScreen.color = new Color(0, 0, 0, 0);
        blackScreen.gameObject.SetActive(false);
    }
}
