/*
 * Feeds the player's position, plus radius and touch width, to this renderer's shader through a
 * property block each frame, in edit mode too because of ExecuteAlways.
 */
using UnityEngine;

[ExecuteAlways]
public class ForceFieldContact : MonoBehaviour
{
    public Transform player;
    public float radius = 10f;
    public float touchWidth = 0.6f;

    /// <summary>
    /// A property block sets values per renderer without changing the shared material.
    /// </summary>
    private MaterialPropertyBlock _mpb;
    private Renderer _renderer;

    void OnEnable()
    {
        _renderer = GetComponent<Renderer>();
        if (_mpb == null) _mpb = new MaterialPropertyBlock();
    }

    void LateUpdate()
    {
        if (!_renderer) return;

        if (!player)
        {
            _renderer.GetPropertyBlock(_mpb);
            // Without a player, the contact point goes 1e9 units out on each axis; radius and
            // width keep earlier values.
            _mpb.SetVector("_ContactPos", new Vector4(1e9f, 1e9f, 1e9f, 0f));
            _renderer.SetPropertyBlock(_mpb);
            return;
        }

        Vector3 playerPosition = player.position;

        _renderer.GetPropertyBlock(_mpb);
        _mpb.SetVector("_ContactPos", new Vector4(playerPosition.x, playerPosition.y, playerPosition.z, 0f));
        _mpb.SetFloat("_Radius", radius);
        _mpb.SetFloat("_TouchWidth", touchWidth);
        _renderer.SetPropertyBlock(_mpb);
    }
}
