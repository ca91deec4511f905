using UnityEngine;

public class PlanetController : MonoBehaviour
{
    [Header("Materials")]
    public Material surfaceMat;  // material used on the Sphere (base planet)
    public Material cloudsMat;   // optional: material used on Clouds child (for the second pass)

    [Header("Rotation (deg/sec)")]
    public float planetRotationSpeed = 2f;
    public float cloudRotationSpeed = 6f;

    private float planetRot;
    private float cloudRot;

    /// <summary>
    /// Clouds can be drawn by the surface shader or by a separate cloud material. Both receive
    /// cloudRot so they stay in step.
    /// </summary>
    void Update()
    {
        // Advance our local accumulators
        planetRot += planetRotationSpeed * Time.deltaTime;
        cloudRot  += cloudRotationSpeed  * Time.deltaTime;

        // Drive the shader(s)
        if (surfaceMat) surfaceMat.SetFloat("_CloudRotation", cloudRot);
        if (cloudsMat)  cloudsMat.SetFloat("_Rotation", cloudRot);
        
        // The planet body spins by rotating the transform about local Y, in degrees per second,
        // not through its material.
        transform.Rotate(Vector3.up, planetRotationSpeed * Time.deltaTime, Space.Self);
    }
}
