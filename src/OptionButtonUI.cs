using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One word button of SymbolMatchMiniGame.
/// </summary>
public class OptionButtonUI : MonoBehaviour
{
    [SerializeField] private Button _button;
    [SerializeField] private TMP_Text _label;
    [SerializeField] private Image _image;

    private Color _baseColor;

    public string Word { get; private set; }
    public bool IsCorrect { get; set; }
    public bool IsConsumed { get; private set; }

    public event Action<OptionButtonUI> Clicked;

    public void Setup(string word, bool rtl)
    {
        Word = word;
        _label.text = word;
        _label.isRightToLeftText = rtl;
        _label.alignment = rtl ? TextAlignmentOptions.Right : TextAlignmentOptions.Left;
        _baseColor = _image.color;
        _button.onClick.AddListener(() => Clicked?.Invoke(this));
    }

    public void SetCorrect()
    {
        IsConsumed = true;
        _image.color = Color.green;
    }

    public void SetWrongTemp(float seconds)
    {
        StopAllCoroutines();
        StartCoroutine(WrongTemp(seconds));
    }

    private IEnumerator WrongTemp(float seconds)
    {
        _image.color = Color.red;
        // Unscaled time, because the computer pauses the game while the mini-game shows.
        yield return new WaitForSecondsRealtime(seconds);
        _image.color = _baseColor;
    }
}
