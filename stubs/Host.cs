// Stand-in for the Unity engine (UnityEngine): what a Unity player does around the scripts and only a
// host needs: the scene list, running frames, delivering input and attaching the clips' animation events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;
        public static readonly List<(string Name, Action Build)> Scenes = new List<(string, Action)>();
        public static bool QuitRequested { get; internal set; }
        public static int? PendingScene { get; internal set; }
        public static string SceneName { get; private set; }
        public static IEnumerable<GameObject> Objects => Engine.Objects;
        public static Vector3 MousePosition { set => Input.mousePosition = value; }

        /// <summary>Starts at a build index, as a built player does, and runs the first frame.</summary>
        public static void Start(int index)
        {
            QuitRequested = false;
            PendingScene = null;
            Time.timeScale = 1f;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Load(index);
            Frame();
        }

        private static void Load(int index)
        {
            if (index < 0 || index >= Scenes.Count)
            {
                Debug.LogError($"Scene {index} couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Physics.Clear();
            foreach (var go in Engine.Objects.Where(g => g.transform.parent == null).ToList()) Engine.DestroyNow(go);
            Engine.Objects.Clear();
            Engine.Coroutines.Clear();
            SceneName = Scenes[index].Name;
            Engine.Loading = true;
            try
            {
                Scenes[index].Build();
            }
            finally
            {
                Engine.Loading = false;
            }
            foreach (var go in Engine.Objects.Where(g => g.transform.parent == null).ToList()) Engine.ActivateTree(go);
        }

        private static IEnumerable<MonoBehaviour> Live() => Engine.Objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(m => m.enabled).ToList();

        private static void Each(string message)
        {
            foreach (var mb in Live())
                if (mb._started && mb.enabled && !mb._destroyed && mb.gameObject.activeInHierarchy) Engine.Send(mb, message);
        }

        /// <summary>One frame of FrameTime seconds, with one fixed step while time runs.</summary>
        public static void Frame()
        {
            Engine.FrameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var mb in Live().Where(m => !m._started))
            {
                mb._started = true;
                Engine.Send(mb, "Start");
            }
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Each("Update");
            Engine.TickCoroutines();
            foreach (var c in Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Behaviour>()).Where(b => b.enabled).ToList())
            {
                if (c is Animator animator) animator.Tick(Time.deltaTime);
                if (c is AudioSource audio) audio.Tick(Time.deltaTime);
            }
            Each("LateUpdate");
            Input._leftDown = false;
            while (Engine.DestroyQueue.Count > 0)
            {
                var obj = Engine.DestroyQueue[0];
                Engine.DestroyQueue.RemoveAt(0);
                Engine.DestroyNow(obj);
            }
            if (PendingScene is int index)
            {
                PendingScene = null;
                Load(index);
            }
        }

        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime) && !QuitRequested; i++) Frame();
        }

        /// <summary>Hands an action of the Input System to every active PlayerInput.</summary>
        public static void Send(string action, InputActionPhase phase, Vector2 value = default)
        {
            foreach (var input in Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<PlayerInput>()).ToList())
                if (input.enabled && input.inputIsActive && input._actions.TryGetValue(action, out var e))
                    e.Invoke(new InputAction.CallbackContext(phase, value));
        }

        public static void Bind(PlayerInput input, string action, UnityAction<InputAction.CallbackContext> handler)
        {
            if (!input._actions.ContainsKey(action)) input._actions[action] = new UnityEvent<InputAction.CallbackContext>();
            input._actions[action].AddListener(handler);
        }

        /// <summary>The old Input's left button, down for the next frame.</summary>
        public static void PressLeftButton() => Input._leftDown = true;

        public static void ClipEvent(Animator animator, string parameter, string method, float time) =>
            animator._events.Add((parameter, method, time));

        /// <summary>Makes an object and its children a prefab asset: out of the scene, only cloned.</summary>
        public static GameObject Prefab(GameObject root)
        {
            foreach (var go in Engine.Walk(root))
            {
                go._asset = true;
                Engine.Objects.Remove(go);
            }
            return root;
        }
    }
}
