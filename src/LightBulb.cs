/*
 * Shows an on/off state by recolouring the second material of this object's renderer. The state in
 * Enabled is applied at Start.
 */
using UnityEngine;

public class LightBulb : MonoBehaviour
{
    public bool Enabled;
    
    private Renderer _renderer;
    
    private Material[] _materials;
    
    public Color TurnOnColor = Color.green;
    public Color TurnOffColor = Color.red;

    void Start()
    {
        _renderer = GetComponent<Renderer>();
        // Renderer.materials returns per-object material instances, so other objects are not
        // recoloured. Index 1 needs at least two materials.
        _materials = _renderer.materials;

        if (Enabled)
        {
            TurnOn();
        }
        else
        {
            TurnOff();
        }
    }

    public void TurnOn()
    {
        // Base, legacy and emission colours are all set, so whichever of them the shader uses
        // shows the colour.
        _materials[1].SetColor("_BaseColor", TurnOnColor);
        _materials[1].SetColor("_Color", TurnOnColor);
        _materials[1].SetColor("_EmissionColor", TurnOnColor);
    }

    public void TurnOff()
    {
        _materials[1].SetColor("_BaseColor", TurnOffColor);
        _materials[1].SetColor("_Color", TurnOffColor);
        _materials[1].SetColor("_EmissionColor", TurnOffColor);
    }
}
