// Stand-in for the Unity engine's UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.SceneManagement and UnityEngine.Serialization, and for the Unity packages Input System
// (UnityEngine.InputSystem), TextMeshPro (TMPro) and Cinemachine (Unity.Cinemachine). They keep
// values and call listeners; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> _calls = new List<Delegate>();

        // A copy for a cloned object: listeners on the original's objects move to their clones.
        internal UnityEventBase Copy(Func<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var call in _calls)
            {
                object target = map(call.Target);
                copy._calls.Add(call.Target is Object && target != call.Target ? Delegate.CreateDelegate(call.GetType(), target, call.Method) : call);
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => _calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in _calls.ToList()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => _calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in _calls.ToList()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public bool preserveAspect;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Slider : Behaviour
    {
        public float value;
        public SliderEvent onValueChanged = new SliderEvent();

        public class SliderEvent : UnityEvent<float>
        {
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.PendingScene = sceneBuildIndex;
        public static void LoadScene(string sceneName) => LoadScene(Host.Scenes.FindIndex(s => s.Name == sceneName));
    }
}

namespace UnityEngine.Serialization
{
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    public class InputAction
    {
        public struct CallbackContext
        {
            private readonly object _value;

            internal CallbackContext(InputActionPhase phase, object value)
            {
                this.phase = phase;
                _value = value;
            }

            public InputActionPhase phase { get; }
            public TValue ReadValue<TValue>() where TValue : struct => _value is TValue v ? v : default;
        }
    }

    public class PlayerInput : Behaviour
    {
        internal readonly Dictionary<string, UnityEvent<InputAction.CallbackContext>> _actions =
            new Dictionary<string, UnityEvent<InputAction.CallbackContext>>();

        public bool inputIsActive { get; private set; } = true;
        public void DeactivateInput() => inputIsActive = false;
    }
}

namespace TMPro
{
    public enum TextAlignmentOptions { Left, Center, Right }

    public class TMP_Text : Graphic
    {
        public string text = "";
        public bool isRightToLeftText;
        public TextAlignmentOptions alignment;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_Dropdown : Behaviour
    {
        public int value;
        public DropdownEvent onValueChanged = new DropdownEvent();

        public class DropdownEvent : UnityEvent<int>
        {
        }
    }
}

namespace Unity.Cinemachine
{
    public class CinemachineCamera : Behaviour
    {
        public Transform Follow;
    }

    public class CinemachineImpulseSource : Behaviour
    {
        public void GenerateImpulse()
        {
        }
    }
}
