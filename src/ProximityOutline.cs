/*
 * Builds hidden outline copies of this object's mesh and skinned mesh renderers, drawn with a
 * separate outline material. The copies are shown while a collider tagged playerTag is inside this
 * object's trigger. They are children with an identity local transform, so they follow the
 * original. Without an outline material no copies are made, and SetOutlineActive has nothing to
 * toggle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

[DisallowMultipleComponent]
[RequireComponent(typeof(Collider))]
public class ProximityOutline : MonoBehaviour
{
    [Header("Setup")]
    [Tooltip("Материал из Shader Graph (Cull=Front, с OutlineWidth)")]
    public Material outlineMaterial;

    [Tooltip("Тег игрока, который активирует подсветку")]
    public string playerTag = "Player";

    [Tooltip("Включать обводку при старте (для теста)")]
    public bool startEnabled = false;

    private readonly List<Renderer> outlineRenderers = new();

    /// <summary>
    /// Reset runs when the component is added or reset in the editor. It makes the required
    /// collider a trigger, so enter and exit events fire.
    /// </summary>
    private void Reset()
    {
        var col = GetComponent<Collider>();
        if (col) col.isTrigger = true;
    }

    private void Awake()
    {
        if (!outlineMaterial)
        {
            Debug.LogWarning(name + ": Не назначен outlineMaterial");
            return;
        }

        CreateOutlineRenderers();
        SetOutlineActive(startEnabled);
    }

    private void CreateOutlineRenderers()
    {
        // MeshRenderer
        var meshFilter = GetComponent<MeshFilter>();
        var meshRenderer = GetComponent<MeshRenderer>();

        if (meshFilter && meshRenderer)
        {
            // The copy references the source's shared mesh instead of duplicating it.
            var go = new GameObject("Outline_Mesh", typeof(MeshFilter), typeof(MeshRenderer));
            go.transform.SetParent(transform, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;

            var outMF = go.GetComponent<MeshFilter>();
            var outMR = go.GetComponent<MeshRenderer>();

            outMF.sharedMesh = meshFilter.sharedMesh;
            outMR.sharedMaterial = outlineMaterial;

            // Выключаем тени у обводки
            outMR.shadowCastingMode = ShadowCastingMode.Off;
            outMR.receiveShadows = false;
            // The copy casts and receives no shadows and starts disabled; SetOutlineActive in
            // Awake then applies startEnabled.
            outMR.allowOcclusionWhenDynamic = false;
            outMR.enabled = false;

            outlineRenderers.Add(outMR);
        }

        // SkinnedMeshRenderer
        var skinned = GetComponent<SkinnedMeshRenderer>();
        if (skinned)
        {
            var go = new GameObject("Outline_Skinned", typeof(SkinnedMeshRenderer));
            go.transform.SetParent(transform, false);

            var outSMR = go.GetComponent<SkinnedMeshRenderer>();
            outSMR.sharedMaterial = outlineMaterial;

            // Клонируем параметры deformation
            outSMR.sharedMesh = skinned.sharedMesh;
            // Sharing the bones and root bone makes the copy deform with the same skeleton as the
            // source.
            outSMR.bones = skinned.bones;
            outSMR.rootBone = skinned.rootBone;
            // Copying the bounds and offscreen updating makes the copy get culled like the source.
            outSMR.updateWhenOffscreen = skinned.updateWhenOffscreen;
            outSMR.localBounds = skinned.localBounds;

            // Выключаем тени у обводки
            outSMR.shadowCastingMode = ShadowCastingMode.Off;
            outSMR.receiveShadows = false;
            outSMR.allowOcclusionWhenDynamic = false;
            outSMR.enabled = false;

            outlineRenderers.Add(outSMR);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(playerTag))
        {
            SetOutlineActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(playerTag))
        {
            SetOutlineActive(false);
        }
    }

    public void SetOutlineActive(bool active)
    {
        foreach (var r in outlineRenderers)
        {
            // Unity's null check skips renderers that have been destroyed.
            if (r) r.enabled = active;
        }
    }
}
