// Stand-in for the Unity engine (UnityEngine, UnityEngine.Rendering, UnityEngine.Rendering.Universal,
// UnityEngine.Audio): assets, renderers, cameras, lights, animators and audio keep their values and
// render or play nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class RenderTexture : Texture
    {
    }

    public class Sprite : Object
    {
    }

    public class Mesh : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Shader : Object
    {
        private static readonly List<string> Names = new List<string>();
        private static readonly Dictionary<string, Vector4> Globals = new Dictionary<string, Vector4>();

        public static Shader Find(string name) => new Shader { name = name };

        public static int PropertyToID(string name)
        {
            if (!Names.Contains(name)) Names.Add(name);
            return Names.IndexOf(name);
        }

        public static void SetGlobalFloat(int nameID, float value) => Globals[Names[nameID]] = new Vector4(value, 0, 0, 0);
        public static void SetGlobalVector(int nameID, Vector4 value) => Globals[Names[nameID]] = value;
        public static float GetGlobalFloat(string name) => GetGlobalVector(name).x;
        public static Vector4 GetGlobalVector(string name) => Globals.TryGetValue(name, out var v) ? v : default;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Material(Shader shader) => name = shader ? shader.name : "";

        public Material(Material source)
        {
            name = source.name;
            foreach (var pair in source._values) _values[pair.Key] = pair.Value;
        }

        public void SetFloat(string name, float value) => _values[name] = value;
        public void SetColor(string name, Color value) => _values[name] = value;
        public void SetTexture(string name, Texture value) => _values[name] = value;
        public float GetFloat(string name) => _values.TryGetValue(name, out var v) ? (float)v : 0f;
        public Color GetColor(string name) => _values.TryGetValue(name, out var v) ? (Color)v : default;
        public override string ToString() => $"{name} {{{string.Join(", ", _values.Select(p => $"{p.Key} {p.Value}"))}}}";
    }

    public class MaterialPropertyBlock
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public void SetFloat(string name, float value) => _values[name] = value;
        public void SetVector(string name, Vector4 value) => _values[name] = value;
        public float GetFloat(string name) => _values.TryGetValue(name, out var v) ? (float)v : 0f;
        public Vector4 GetVector(string name) => _values.TryGetValue(name, out var v) ? (Vector4)v : default;

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            _values.Clear();
            foreach (var pair in other._values) _values[pair.Key] = pair.Value;
        }

        public override string ToString() => string.Join(", ", _values.Select(p => $"{p.Key} {p.Value}"));
    }

    public class Renderer : Component
    {
        private Material[] _materials = new Material[0];
        private bool _instanced;
        private readonly MaterialPropertyBlock _block = new MaterialPropertyBlock();
        public bool enabled = true;
        public uint renderingLayerMask = 1;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        public bool receiveShadows = true;
        public bool allowOcclusionWhenDynamic = true;

        public Material sharedMaterial
        {
            get => _materials.FirstOrDefault();
            set => sharedMaterials = new[] { value };
        }

        public Material[] sharedMaterials
        {
            get => (Material[])_materials.Clone();
            set
            {
                _materials = (Material[])value.Clone();
                _instanced = false;
            }
        }

        public Material material => materials.FirstOrDefault();

        // The first use gives this renderer its own copies, as Unity does.
        public Material[] materials
        {
            get
            {
                if (!_instanced) _materials = _materials.Select(m => m ? new Material(m) { name = m.name + " (Instance)" } : m).ToArray();
                _instanced = true;
                return (Material[])_materials.Clone();
            }
        }

        public void GetPropertyBlock(MaterialPropertyBlock properties) => properties.CopyFrom(_block);
        public void SetPropertyBlock(MaterialPropertyBlock properties) => _block.CopyFrom(properties);

        public override string ToString() =>
            $"{GetType().Name} enabled {enabled}, layers {renderingLayerMask}, shadows {shadowCastingMode}, " +
            $"materials [{string.Join("; ", _materials.Select(m => m?.ToString()))}], block {{{_block}}}";
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
        public Transform rootBone;
        public bool updateWhenOffscreen;
        public Bounds localBounds;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public float range = 10f;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Canvas : Behaviour
    {
    }

    // A simple perspective on a 1920×1080 screen.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float aspect = 16f / 9f;

        public static Camera main => Engine.Objects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        private float Tan => MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2f);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(0.5f + p.x / (p.z * Tan * aspect) / 2f, 0.5f + p.y / (p.z * Tan) / 2f, p.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var d = new Vector3((position.x / 960f - 1f) * Tan * aspect, (position.y / 540f - 1f) * Tan, 1f);
            return new Ray(transform.position, transform.rotation * d);
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> Hashes = new Dictionary<int, string>();
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        private readonly List<string> _triggers = new List<string>();
        private readonly Dictionary<string, float> _walked = new Dictionary<string, float>();
        private readonly List<(string Method, float Left)> _pending = new List<(string, float)>();
        internal readonly List<(string Parameter, string Method, float Time)> _events = new List<(string, string, float)>();
        private string _state = "";

        public static int StringToHash(string name)
        {
            int hash = name.Aggregate(17, (h, c) => unchecked(h * 31 + c));
            Hashes[hash] = name;
            return hash;
        }

        public void SetTrigger(int id) => SetTrigger(Hashes[id]);

        public void SetTrigger(string name)
        {
            if (!_triggers.Contains(name)) _triggers.Add(name);
            _pending.AddRange(_events.Where(e => e.Parameter == name).Select(e => (e.Method, e.Time)));
        }

        public void SetBool(string name, bool value) => _bools[name] = value;
        public bool GetBool(string name) => _bools.TryGetValue(name, out var v) && v;
        public void Play(string stateName) => _state = stateName;

        // The clips' animation events: once after a trigger, and over and over while a bool is true.
        internal void Tick(float dt)
        {
            var due = new List<string>();
            for (int i = _pending.Count - 1; i >= 0; i--)
            {
                var (method, left) = _pending[i];
                _pending[i] = (method, left - dt);
                if (left - dt > 0) continue;
                _pending.RemoveAt(i);
                due.Insert(0, method);
            }
            foreach (var e in _events.Where(e => _bools.ContainsKey(e.Parameter)))
            {
                float walked = GetBool(e.Parameter) ? _walked.GetValueOrDefault(e.Parameter) + dt : 0;
                if (walked >= e.Time)
                {
                    walked -= e.Time;
                    due.Add(e.Method);
                }
                _walked[e.Parameter] = walked;
            }
            foreach (var method in due) Engine.SendToObject(gameObject, method);
        }

        public override string ToString() =>
            $"Animator state '{_state}', {string.Join(", ", _bools.Select(p => $"{p.Key} {p.Value}"))}, triggers [{string.Join(", ", _triggers)}]";
    }

    public class AudioSource : Behaviour
    {
        private readonly List<string> _oneShots = new List<string>();
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float time;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => _oneShots.Add(clip ? clip.name : "none");

        internal void Tick(float dt)
        {
            if (isPlaying) time += dt * pitch;
        }

        public override string ToString() =>
            $"AudioSource playing {isPlaying}, time {time:0.00}, pitch {pitch:0.00}, volume {volume:0.00}, one-shots [{string.Join(", ", _oneShots)}]";
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }

    public class Volume : Behaviour
    {
        public VolumeProfile profile;
    }

    public class VolumeProfile : Object
    {
        public readonly List<VolumeComponent> components = new List<VolumeComponent>();

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }

    public class VolumeComponent : Object
    {
        public bool active = true;
    }

    public class ClampedFloatParameter
    {
        public float value;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class ChromaticAberration : VolumeComponent
    {
        public readonly ClampedFloatParameter intensity = new ClampedFloatParameter();
    }

    public class Vignette : VolumeComponent
    {
        public readonly ClampedFloatParameter intensity = new ClampedFloatParameter();
    }

    public class LensDistortion : VolumeComponent
    {
        public readonly ClampedFloatParameter intensity = new ClampedFloatParameter();
        public readonly ClampedFloatParameter scale = new ClampedFloatParameter();
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            _values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => _values.TryGetValue(name, out value);
    }
}
