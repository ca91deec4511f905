/*
 * Plays a timed black-hole effect at a world position. One coroutine grows the core and drives a
 * distortion material, URP post-processing overrides, global ripple shader values, a flash light,
 * sounds and camera shake. It then holds, shrinks everything back and destroys its own GameObject.
 * Awake records the initial core scale and the post overrides, then zeroes the core, distortion,
 * post, ripple, flash and lightning so nothing shows before Play. The game advances through two
 * calls: GameManager.InsideBlackHole once the core has expanded, and GameManager.AfterBlackHole at
 * the end.
 */
using System.Collections;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class BlackHoleSequence : MonoBehaviour
{
    [Header("Scene refs")]
    public Transform core;            // сфера ядра
    public Transform shell;           // внешний контур (обводка)
    public Material coreMat;          // URP Unlit (шарик)
    public Material distortMat;       // UI RadialDistortion
    public Material rippleMat;        // UI HoleRipple (осталось на случай UI-версии)
    public Light flashLight;
    public ParticleSystem sparksPS;
    public GameObject lightningRoot;
    public AudioSource sfxWhoosh, sfxRumble, sfxCrackle;
    
    [Header("Post-Processing")]
    public Volume volume;
    ChromaticAberration ca;
    Vignette vig;
    LensDistortion ld;
        
    [Header("Camera Shake")]
    public bool useCinemachineImpulse = true;
    public CinemachineImpulseSource impulseSource;
    public Transform cameraRig;
    
    [SerializeField]
    private GameObject sphereSimple;

    [Header("Timings")]
    public float appearDuration = 1.1f;
    public float holdDuration = 4f;
    public float disappearDuration = 1f;

    [Header("Ripple")]
    public float rippleAmp = 0.05f;      // сила «рывка» на перелёте
    public float rippleWidth = 0.08f;
    public float rippleCA = 0.1f;
    public float rippleSwirl = 0.03f;

    [Header("BH Distortion anim")]
    public float distortMax = 0.1f;      // max искажений при развороте
    public float swirlMax = 0.3f;        // закрутка
    Vector3 coreInitScale, shellInitScale;

    private Camera cam;
    public Camera targetCamera;
    
    /// <summary>
    /// Ids for global shader values written by SetRipple. Because they are globals, every shader
    /// reading these names is affected, not one material.
    /// </summary>
    private static readonly int BH_CenterUV = Shader.PropertyToID("_BH_CenterUV");
    private static readonly int BH_Amp      = Shader.PropertyToID("_BH_Amp");
    private static readonly int BH_Radius   = Shader.PropertyToID("_BH_Radius");
    private static readonly int BH_Width    = Shader.PropertyToID("_BH_Width");
    private static readonly int BH_Swirl    = Shader.PropertyToID("_BH_Swirl");
    private static readonly int BH_CA       = Shader.PropertyToID("_BH_CA");
    
    /// <summary>
    /// coreInitScale must be read before the core is zeroed below; in the other order it would
    /// record a zero scale and the core would never grow.
    /// </summary>
    void Awake() {
        if (!targetCamera) {
            targetCamera = Camera.main;
        }
        cam = Camera.main;
        coreInitScale  = core.localScale;
        shellInitScale = shell.localScale;
        
        // TryGet leaves ca, vig or ld null when the profile lacks that override, and SetPost then
        // skips it.
        if (volume && volume.profile) {
            volume.profile.TryGet(out ca);
            volume.profile.TryGet(out vig);
            volume.profile.TryGet(out ld);
        }
        core.localScale = Vector3.zero;
        SetDistortion(0f, 0f);
        SetPost(0,0,0);
        SetRipple(0f, 0f);
        if (flashLight) flashLight.intensity = 0f;
        if (lightningRoot) lightningRoot.SetActive(false);
        
        SetRipple(0f, 0f);
    }

    /// <summary>
    /// Sets the position first because WorldToViewport reads transform.position each frame to
    /// centre the ripple. Calling Play again while a sequence runs starts a second coroutine
    /// driving the same values.
    /// </summary>
    public void Play(Vector3 worldPos) {
        transform.position = worldPos;
        StartCoroutine(Sequence());
    }

    /// <summary>
    /// With default timings the run lasts about 1.1 + 4 + 1 = 6.1 s of game time, after which the
    /// object is destroyed.
    /// </summary>
    IEnumerator Sequence() {
        if (sfxRumble) {  
            sfxRumble.volume = 0.6f; 
            sfxRumble.loop = true;
            sfxRumble.Play();
        }
        if (sfxWhoosh) sfxWhoosh.Play();
        // The impulse source is used only when enabled and assigned. Otherwise ManualShake runs
        // for 0.5 s at amplitude 0.3, and it does nothing without cameraRig.
        if (useCinemachineImpulse && impulseSource)
            impulseSource.GenerateImpulse(); // слушается Cinemachine Shake
        else
            StartCoroutine(ManualShake(0.5f, 0.3f)); // простая вихря

        if (lightningRoot) lightningRoot.SetActive(true);
        if (sparksPS) sparksPS.Play();

        // --- APPEAR / EXPAND ---
        float t = 0f;
        // k goes from 0 toward 1 over the phase. t is checked before use, so k stays below 1 and
        // the final frame falls short of the end values.
        while (t < appearDuration) {
            float k = t / appearDuration;

            // ease-out для расширения
            float ease = 1f - Mathf.Pow(1f - k, 3f);
            // небольшой «перелёт» и возвращение
            float overshoot = 1.05f + Mathf.Sin(k * Mathf.PI) * 0.02f;

            // ease is a cubic ease-out and overshoot lies between 1.05 and 1.07, with the product
            // capped at 1.05. At k = 0.5, ease = 0.875 and overshoot = 1.07, giving a scale factor
            // of about 0.936.
            core.localScale = coreInitScale * Mathf.Min(ease * overshoot, 1.05f);
            
            //Тряска плюс распшарение
            float jitter = (Mathf.PerlinNoise(0f, Time.time * 15f) - 0.5f) * 0.02f;
            // jitter is Perlin noise shifted to roughly ±0.01 around distortMax. Both strength and
            // swirl are scaled by ease, so they grow with the core.
            SetDistortion((distortMax + jitter) * ease, swirlMax * ease);

            // вспышка и лёгкий бленд
            if (flashLight) {
                // Intensity rises along SmoothStep and is cut by (1 − k), so it peaks mid-phase:
                // at k = 0.5 it is 8000 × 0.5 × 0.5 = 2000.
                flashLight.intensity = Mathf.Lerp(0f, 8000f, Mathf.SmoothStep(0f, 1f, k)) * (1f - k);
                flashLight.range = Mathf.Lerp(2f, 12f, ease);
            }
            
            
            // tri is a half sine, 0 at both ends and 1 at k = 0.5, so all three post effects rise
            // and fall back within the appear phase; lens distortion dips to −0.35.
            float tri = Mathf.Sin(k * Mathf.PI);
            SetPost(
                Mathf.Lerp(0.0f, 0.8f, tri),
                Mathf.Lerp(0.0f, 0.45f, tri),
                Mathf.Lerp(0.0f, -0.35f, tri)
            );
            
            // The centre is recomputed every frame so camera motion keeps the ripple on the hole.
            // Amplitude falls from rippleAmp to 0 while the radius grows from 0 to 0.85.
            Vector2 centerUV = WorldToViewport(transform.position);
            SetRipple(Mathf.Lerp(rippleAmp, 0f, k), Mathf.Lerp(0f, 0.85f, k), rippleWidth, rippleSwirl, rippleCA, centerUV);

            t += Time.deltaTime;
            yield return null;
        }
        
        if (lightningRoot) lightningRoot.SetActive(false);
        if (sfxCrackle) sfxCrackle.Play();
        
        // Called once the core has fully expanded; GameManager hides its insideBlackHole object
        // here, behind the hole.
        GameManager.Instance.InsideBlackHole();
        
        // Core, distortion and light keep their last appear-phase values during the hold.
        yield return new WaitForSeconds(holdDuration);
        
        // Disappear
        t = 0f;
        
        if (lightningRoot) lightningRoot.SetActive(true);
        while (t < disappearDuration) {
            float k = t / disappearDuration;
            // Smooth01(1 − k) falls from 1 to 0 along a smoothstep curve. At k = 0.25, x = 0.75
            // gives 0.84375.
            float ease = Smooth01(1f - k);

            core.localScale = coreInitScale * ease;
            SetDistortion(distortMax * ease, swirlMax * ease);
            
            float tri = Mathf.Sin(k * Mathf.PI);
            
            // Post effects restart below the appear peak, at 0.3, 0.3 and −0.2, and fade linearly
            // to zero.
            SetPost(
                Mathf.Lerp(0.3f, 0f, k), 
                Mathf.Lerp(0.3f, 0f, k), 
                Mathf.Lerp(-0.2f, 0f, k)    
            );

            Vector2 centerUV = WorldToViewport(transform.position);
            // Swirl is negated so the ripple turns the other way while shrinking. Amplitude starts
            // at 60% of rippleAmp and the radius shrinks from 0.8.
            SetRipple(Mathf.Lerp(rippleAmp * 0.6f, 0f, k), Mathf.Lerp(0.8f, 0f, k), rippleWidth, -rippleSwirl , rippleCA, centerUV);
            
            if (flashLight) {
                // Intensity here starts at 1 and reaches 0. Range is Lerp(12, 0, ease), and since
                // ease falls from 1 to 0 the range grows from 0 toward 12.
                flashLight.intensity = Mathf.Lerp(1f, 0f, Mathf.SmoothStep(0f, 1f, k)) * (1f - k);
                flashLight.range = Mathf.Lerp(12f, 0f, ease);
            }

            t += Time.deltaTime;
            yield return null;
        }
        // Rest values are set explicitly after the loop because its last frame stops short of k =
        // 1.
        SetRipple(0f, 0f, 0.08f,0.02f, 0.1f);
        
        SetPost(0f, 0f, 0f);
        SetDistortion(0f, 0f);
        core.localScale = Vector3.zero;

        if (lightningRoot) lightningRoot.SetActive(false);
        if (sparksPS) sparksPS.Stop();
        if (sfxRumble) sfxRumble.Stop();
        // Resets the ripple centre to mid-screen and zeroes swirl and chromatic shift before the
        // object goes away.
        SetRipple(0f, 0f, 0.08f, 0, 0, new Vector2(0.5f, 0.5f));
        // GameManager runs its follow-up coroutine on itself, so it continues after this object is
        // destroyed on the next line.
        GameManager.Instance.AfterBlackHole();
        Destroy(gameObject);
    }
    
    /// <summary>
    /// Writes straight to distortMat, so every renderer using that material sees the change.
    /// Strength is clamped at zero, while swirl passes through unchanged.
    /// </summary>
    void SetDistortion(float strength, float swirl) {
        if (distortMat) {
            distortMat.SetFloat("_DistortionStrength", Mathf.Max(0f, strength));
            distortMat.SetFloat("_Swirl", swirl);
        }
    }
    /// <summary>
    /// Clamps aberration and vignette to 0..1 and lens distortion to −1..1, and forces lens scale
    /// to 1. Each override is switched off at zero, or for lens distortion below 0.01 in magnitude,
    /// so idle effects stay inactive.
    /// </summary>
    void SetPost(float caI, float vigI, float ldI) {
        if (ca) ca.intensity.value = Mathf.Clamp01(caI);
        if (vig) vig.intensity.value = Mathf.Clamp01(vigI);
        if (ld) {
            ld.intensity.value = Mathf.Clamp(ldI, -1f, 1f);
            ld.scale.value = 1f;
        }
        
        if (ca) ca.active = ca.intensity.value > 0f;
        if (vig) vig.active = vig.intensity.value > 0f;
        if (ld) ld.active = Mathf.Abs(ld.intensity.value) > 0.01f;
    }

    /// <summary>
    /// The centre is written only when given, so calls without centerUV, such as those in Awake,
    /// keep whatever centre the global last held.
    /// </summary>
    void SetRipple(float amp, float radius, float width = 0.08f, float swirl = 0.02f, float ca = 0.1f, Vector2? centerUV = null)
    {
        if (centerUV.HasValue)
            Shader.SetGlobalVector(BH_CenterUV, new Vector4(centerUV.Value.x, centerUV.Value.y, 0, 0));
        Shader.SetGlobalFloat(BH_Amp,    amp);
        Shader.SetGlobalFloat(BH_Radius, radius);
        Shader.SetGlobalFloat(BH_Width,  width);
        Shader.SetGlobalFloat(BH_Swirl,  swirl);
        Shader.SetGlobalFloat(BH_CA,     ca);
    }
    
    /// <summary>
    /// Falls back to Camera.main and then to mid-screen (0.5, 0.5) when no camera exists. Depth is
    /// dropped, so a point behind the camera still yields x and y.
    /// </summary>
    Vector2 WorldToViewport(Vector3 world) {
        var cam = (targetCamera ? targetCamera : Camera.main);
        if (!cam) return new Vector2(0.5f, 0.5f);
        Vector3 v = cam.WorldToViewportPoint(world); // (x,y,z along camera)
        return new Vector2(v.x, v.y);
    }

    /// <summary>
    /// Smoothstep polynomial 3x² − 2x³: it maps 0 to 0, 0.5 to 0.5 and 1 to 1.
    /// </summary>
    float Smooth01(float x) => x * x * (3f - 2f * x);

    /// <summary>
    /// Three Perlin channels with different seeds and rates move the axes independently, fading
    /// linearly via damper. At amplitude 0.3 the offset is at most about 0.06 per axis and the roll
    /// at most 3 degrees.
    /// </summary>
    IEnumerator ManualShake(float duration, float amplitude) {
        if (!cameraRig) yield break;
        float t = 0f;
        // The starting pose captured here is written back after the loop, so the shake leaves no
        // lasting offset.
        Vector3 basePos = cameraRig.localPosition;
        Vector3 baseEuler = cameraRig.localEulerAngles;
        // простая шумовая тряска
        while (t < duration) {
            float damper = 1f - (t / duration);
            float nx = (Mathf.PerlinNoise(0f, Time.time * 30f) - 0.5f) * 2f;
            float ny = (Mathf.PerlinNoise(1f, Time.time * 25f) - 0.5f) * 2f;
            float nz = (Mathf.PerlinNoise(2f, Time.time * 20f) - 0.5f) * 2f;

            cameraRig.localPosition = basePos + new Vector3(nx, ny, 0f) * amplitude * damper * 0.2f;
            cameraRig.localEulerAngles = baseEuler + new Vector3(0f, 0f, nz * amplitude * damper * 10f);

            t += Time.deltaTime;
            yield return null;
        }
        cameraRig.localPosition = basePos;
        cameraRig.localEulerAngles = baseEuler;
    }

    
    /// <summary>
    /// Ripple values are shader globals that outlive this object, so disabling or destroying it
    /// zeroes them and recentres the ripple.
    /// </summary>
    void OnDisable() => SetRipple(0f, 0f, 0.08f, 0, 0, new Vector2(0.5f, 0.5f));
}
