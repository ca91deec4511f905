/*
 * Switches the child label between the base and hover colours as the pointer enters and leaves.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class MainMenuButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private Color TextBaseColor;
    
    [SerializeField]
    private Color TextHoverColor;
    
    private TextMeshProUGUI _text;
    
    private void Start()
    {
        // Uses the first TextMeshProUGUI found on this object or its children.
        _text = GetComponentInChildren<TextMeshProUGUI>();
        _text.color = TextBaseColor;
    }
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        _text.color = TextHoverColor;
    }
    
    public void OnPointerExit(PointerEventData eventData)
    {
        _text.color = TextBaseColor;
    }

}
