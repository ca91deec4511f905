/*
 * Turns a pressure button on or off as player or box colliders enter and leave, using a counter so
 * only the first entry and the last exit act. Each transition subscribes a handler to the
 * AnimationPlayer's completion event and plays a trigger. When the event fires, the handler
 * recolours the material, unsubscribes itself and invokes the matching UnityEvent.
 */
using UnityEngine;
using UnityEngine.Events;

public class ButtonController : MonoBehaviour
{
    public UnityEvent OnButtonPressed;
    public UnityEvent OnButtonUnpressed;
    [SerializeField] private float EmissionIntensity;
    [SerializeField] private AnimationPlayer _animationPlayer;
    [Header("Цвет")] public Color TurnOnColor = Color.green;
    public Color TurnOffColor = Color.red;
    private Material _material;
    /// <summary>
    /// Number of tagged colliders inside: going from 0 to 1 presses, 1 to 0 releases, and any other
    /// change returns early.
    /// </summary>
    private int _count;

    void Start()
    { 
        // Renderer.material gives this object its own material instance, so recolouring affects
        // only this button.
        _material = GetComponent<Renderer>().material;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("Box"))
        {
            _count++;
            if (_count > 1)
            {
                return;
            }
            // Subscribed before Play so the completion raised at the end of the animation reaches
            // ButtonPressed.
            _animationPlayer.AnimationCompleted += ButtonPressed;
            _animationPlayer.Play(ButtonAnimations.IsButtonEnabled);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("Box"))
        {
            _count--;
            
            if (_count > 0)
            {
                return;
            }
            _animationPlayer.AnimationCompleted += ButtonUnpressed;
            _animationPlayer.Play(ButtonAnimations.IsButtonDisabled);
        }
    }
    
    public class ButtonAnimations : MonoBehaviour
    {
        /// <summary>
        /// Trigger ids are hashed once and shared by every button.
        /// </summary>
        public static readonly int IsButtonEnabled = Animator.StringToHash("IsButtonEnabled");
        public static readonly int IsButtonDisabled = Animator.StringToHash("IsButtonDisabled");
    }

    public void ButtonPressed()
    {
        _material.SetColor("_BaseColor", TurnOnColor);
        _material.SetColor("_Color", TurnOnColor);
        // Emission uses the same colour scaled by EmissionIntensity; a value of 0 makes it black.
        _material.SetColor("_EmissionColor", TurnOnColor * EmissionIntensity);

        _animationPlayer.AnimationCompleted -= ButtonPressed;
    
        OnButtonPressed.Invoke();
    }

    public void ButtonUnpressed()
    {
        _material.SetColor("_BaseColor", TurnOffColor);
        _material.SetColor("_Color", TurnOffColor);
        _material.SetColor("_EmissionColor", TurnOffColor * EmissionIntensity);

        _animationPlayer.AnimationCompleted -= ButtonUnpressed;
        
        OnButtonUnpressed.Invoke();
    }
}
