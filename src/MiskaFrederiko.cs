/*
 * Spawn shows an image over the computer UI, plays a sound and destroys the button. After two
 * real-time seconds it closes the computer UI and deletes the image.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MiskaFrederiko : MonoBehaviour
{
    [SerializeField] 
    private RectTransform _rectTransform;

    [SerializeField]
    private AudioClip _frederikoSound;

    [SerializeField]
    private Sprite _sprite;

    [SerializeField]
    private GameObject _button;
    
    private ComputerUIManager _computerUIManager;
    
    private AudioSource _audioSource;

    private Image _image;
    
    private void Start()
    {
        // ComputerUIManager and AudioSource must sit on this same GameObject.
        _computerUIManager = GetComponent<ComputerUIManager>();
        _audioSource = GetComponent<AudioSource>();
    }

    public void Spawn()
    {
        // Escape is detached first, so ComputerUIManager.OnEscape is no longer called while the
        // delayed close is pending.
        GameManager.Instance.InputController.EscapePressed -= _computerUIManager.OnEscape;
        
        _image = UIHelpers.CreateImage(_rectTransform, _sprite, Vector2.zero,
            new Vector2(1080, 1080), true);
        SoundUtils.PlayOneShot(_audioSource, _frederikoSound);
        // The coroutine runs on this component, so it needs this object to stay active for the
        // full two seconds.
        StartCoroutine(DelayClose());
        
        Destroy(_button);
    }
    
    private IEnumerator DelayClose()
    {
        yield return new WaitForSecondsRealtime(2f);
        // Real time, since the open computer pauses the game. After two seconds the computer UI
        // closes first, then the image is removed.
        _computerUIManager.Close();
        Destroy(_image.gameObject);
    }
}
