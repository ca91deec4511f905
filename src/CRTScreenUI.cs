/*
 * Displays sourceRT through this RawImage with a CRT-style material that Awake builds from the
 * UI/Retro/Monitor shader and sets up with the tint plus fixed effect values.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class CRTScreenUI : MonoBehaviour
{
    public RenderTexture sourceRT;      // RT, куда рисует канвас UI
    public Color tint = Color.white;

    void Awake()
    {
        var raw = GetComponent<RawImage>();
        raw.texture = sourceRT;

        // Each instance creates its own Material, so these property values affect only this
        // screen.
        var mat = new Material(Shader.Find("UI/Retro/Monitor"));
        raw.material = mat;

        mat.SetTexture("_MainTex", sourceRT);
        // tint is read only here, so later changes to it do not reach the material.
        mat.SetColor("_Tint", tint);
        mat.SetFloat("_ScanlineCount", 0f);
        mat.SetFloat("_ScanlinePixelHeight", 2f);
        mat.SetFloat("_TriadCount", 0f);
        mat.SetFloat("_TriadPixelWidth", 3f);
        mat.SetFloat("_Curvature", 0.14f);
        mat.SetFloat("_MaskStrength", 0.48f);
        mat.SetFloat("_ScanlineIntensity", 0.55f);
        mat.SetFloat("_Aberration", 0.45f);
        mat.SetFloat("_GlitchStrength", 0.25f);
        mat.SetFloat("_GlitchFrequency", 0.6f);
    }
}
