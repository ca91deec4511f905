/*
 * Toggles an outline by setting or clearing one rendering-layer bit on every renderer under a
 * root, inactive children included.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public static class RenderingLayerUtil
{
    // ВАЖНО: должен совпасть с bit в asset Rendering Layers
    public const uint OutlineBit = 1u << 8; // 256u

    public static void SetOutline(Renderer r, bool on)
    {
        if (!r) return;

        // OR sets only bit 8 and AND with its complement clears only that bit, leaving the other
        // layers untouched.
        if (on) r.renderingLayerMask |= OutlineBit;
        else r.renderingLayerMask &= ~OutlineBit;
    }
}

public class OutlineByRenderingLayer : MonoBehaviour
{
    public static void SetOutlined(GameObject root, bool on)
    {
        if (!root) return;

        var rends = root.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < rends.Length; i++)
            RenderingLayerUtil.SetOutline(rends[i], on);
    }
}
