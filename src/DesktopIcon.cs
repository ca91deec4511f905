/*
 * One clickable desktop icon: Setup copies an entry's sprite and title into the UI and hooks up
 * the button, and a click opens the entry's window and plays the click sound.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DesktopIcon : MonoBehaviour
{
    [SerializeField] private AudioClip _clickSound;
    [SerializeField] private Image _iconImage;
    [SerializeField] private TextMeshProUGUI _titleText;
    [SerializeField] private Button _button;

    private DesktopIconData _iconData;

    public void Setup(DesktopIconData iconData)
    {
        _iconData = iconData;

        if (_iconImage) _iconImage.sprite = iconData.icon;
        if (_titleText) _titleText.text = iconData.title;
        // Listeners accumulate, so each extra Setup call adds another OnClicked per click.
        if (_button) _button.onClick.AddListener(OnClicked);
    }

    private void OnClicked()
    {
        if (_iconData != null)
        {
            WindowManager.Instance.Open(_iconData.windowEnum);
            SoundUtils.PlayOneShot(GameManager.Instance.CurrentComputer.GetComponent<AudioSource>(), _clickSound);
        }
    }
}
