using System;
using System.Globalization;
using System.Linq;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// The player's typed commands: input to the scene, frames to run, and what the screen would show.
/// Every input runs one frame after it.
/// </summary>
public static class Commands
{
    public static void Run(string line)
    {
        var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string name = string.Join(" ", words.Skip(1)), head = string.Join(" ", words.Skip(1).SkipLast(1));
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : float.NaN).ToArray();
        float last = numbers.LastOrDefault(float.NaN);
        bool pair = numbers.Length == 2 && !numbers.Any(float.IsNaN);
        switch (words[0])
        {
            case "move" when pair:
                var value = new Vector2(numbers[0], numbers[1]);
                Host.Send("Move", InputActionPhase.Started, value);
                Host.Send("Move", InputActionPhase.Performed, value);
                break;
            case "stop":
                Host.Send("Move", InputActionPhase.Canceled);
                break;
            case "interact":
                Host.Send("Interaction", InputActionPhase.Started);
                break;
            case "escape":
            case "rmb":
                Host.Send(words[0] == "escape" ? "Escape" : "RMB", InputActionPhase.Started);
                break;
            case "lmb":
                Host.Send("LMB", InputActionPhase.Started);
                Host.PressLeftButton();
                break;
            case "point" when pair:
                Host.MousePosition = new Vector3(numbers[0], numbers[1], 0);
                return;
            case "click" when Find<Button>(name, true) is Button button:
                button.onClick.Invoke();
                break;
            case "enter" when Find<Transform>(name, false) is Transform target:
                foreach (var handler in target.gameObject.GetComponents<IPointerEnterHandler>()) handler.OnPointerEnter(new PointerEventData());
                break;
            case "leave" when Find<Transform>(name, false) is Transform target:
                foreach (var handler in target.gameObject.GetComponents<IPointerExitHandler>()) handler.OnPointerExit(new PointerEventData());
                break;
            case "slide" when !float.IsNaN(last) && Find<Slider>(head, false) is Slider slider:
                slider.value = last;
                slider.onValueChanged.Invoke(last);
                break;
            case "choose" when !float.IsNaN(last) && Find<TMP_Dropdown>(head, false) is TMP_Dropdown dropdown:
                dropdown.value = (int)last;
                dropdown.onValueChanged.Invoke((int)last);
                break;
            case "wait" when numbers.Length == 1 && !float.IsNaN(last):
                Host.Wait(last);
                return;
            case "show" when Host.Objects.OrderBy(g => !g.activeInHierarchy).FirstOrDefault(g => g.name == name) is GameObject shown:
                Console.WriteLine($"cursor {Cursor.lockState}, visible {Cursor.visible}; time scale {Time.timeScale}; scene {Host.SceneName}");
                Show(shown, "");
                return;
            case "move": case "point": case "wait": case "click": case "enter": case "leave": case "slide": case "choose": case "show":
                Console.WriteLine($"Can't do '{line}': no such object here, or the numbers are missing.");
                return;
            default:
                Console.WriteLine($"Unknown command '{line}'. Commands: move X Z, stop, interact, escape, lmb, rmb, point X Y, "
                    + "click NAME, enter NAME, leave NAME, slide NAME VALUE, choose NAME INDEX, wait SECONDS, show NAME.");
                return;
        }
        Host.Frame();
    }

    // An active object of that name, or a button with that label, that no disabled canvas hides.
    private static T Find<T>(string name, bool byLabel) where T : Component => Host.Objects
        .Where(g => g.activeInHierarchy && (g.name == name || byLabel && g.GetComponentInChildren<TMP_Text>()?.text == name) && Visible(g.transform))
        .Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

    private static bool Visible(Transform t) => t == null || (t.GetComponent<Canvas>() is not Canvas c || c.enabled) && Visible(t.parent);

    private static void Show(GameObject go, string indent)
    {
        var t = go.transform;
        string state = go.activeSelf ? go.activeInHierarchy ? "active" : "active under an inactive parent" : "inactive";
        Console.WriteLine($"{indent}{go.name}: {state}, position {t.position}, rotation {t.rotation}, scale {t.localScale}" + (t is RectTransform rect ? $", size {rect.sizeDelta}" : ""));
        foreach (var c in go.GetComponents<Component>())
        {
            string text = c switch
            {
                Transform => null,
                Rigidbody r => $"Rigidbody velocity {r.linearVelocity}, constraints {r.constraints}, gravity {r.useGravity}, damping {r.linearDamping}, kinematic {r.isKinematic}",
                Collider col => $"{col.GetType().Name} enabled {col.enabled}, trigger {col.isTrigger}",
                Renderer or Animator or AudioSource => c.ToString(),
                Light l => $"Light intensity {l.intensity:0.00}, range {l.range:0.00}",
                TMP_Text label => $"Text \"{label.text}\", color {label.color}",
                Image i => $"Image color {i.color}, sprite {i.sprite}",
                RawImage raw => $"RawImage texture {raw.texture}, material {raw.material}",
                Slider s => $"Slider {s.value}",
                TMP_Dropdown d => $"Dropdown {d.value}",
                Canvas canvas => $"Canvas enabled {canvas.enabled}",
                CinemachineCamera cam => $"CinemachineCamera follows {(cam.Follow ? cam.Follow.name : "nothing")}",
                ParticleSystem p => $"ParticleSystem playing {p.isPlaying}",
                Volume v => "Volume " + string.Join(", ", v.profile.components.Select(x => x switch
                {
                    ChromaticAberration a => $"chromatic aberration {a.intensity.value:0.00}",
                    Vignette g => $"vignette {g.intensity.value:0.00}",
                    LensDistortion l => $"lens distortion {l.intensity.value:0.00}",
                    _ => x.GetType().Name
                } + (x.active ? "" : " (off)"))),
                Behaviour b => b.GetType().Name + (b.enabled ? "" : " (disabled)"),
                _ => c.GetType().Name
            };
            if (text != null) Console.WriteLine($"{indent}  {text}");
        }
        foreach (Transform child in t) Show(child.gameObject, indent + "  ");
    }
}
