/*
 * Pushes nearby non-kinematic rigidbodies away from a point using Unity's explosion force and adds
 * a random spin. Bodies can be filtered by tag and shielded by obstacles. Explode does the work,
 * and ExplodeHere calls it at this object's position. When clickToExplode is set, Update casts a
 * ray from the main camera on a left click and explodes at the hit point.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhysicsExplosion : MonoBehaviour
{
    [Header("Explosion")]
    [Min(0f)] 
    public float radius = 5f;
    
    public float force = 800f;
    
    [Tooltip("Подбрасывание вверх (как в AddExplosionForce)")]
    public float upwardsModifier = 0.2f;
    
    public ForceMode forceMode = ForceMode.Impulse;
    
    [Header("Filters")]
    [Tooltip("Какие слои затрагивает взрыв")]
    public LayerMask affectedLayers = ~0;
    
    [Tooltip("Оставь пустым, если тег не нужен")]
    public string requiredTag = "";

    [Tooltip("Если включено — взрыв не проходит сквозь препятствия")]
    public bool respectObstacles = false;
    
    [Header("Extras")]
    [Tooltip("Случайный крутящий момент для осколков")]
    public float randomTorque = 0.5f;
    
    public LayerMask obstacleLayers = ~0;

    [Header("Demo input")]
    public bool clickToExplode = false;
    public LayerMask raycastLayers = ~0;
    public float maxRayDistance = 500f;

    public void Explode(Vector3 position)
    {
        // Only non-trigger colliders on affectedLayers within the radius are returned.
        var hits = Physics.OverlapSphere(position, radius, affectedLayers, QueryTriggerInteraction.Ignore);
        if (hits == null || hits.Length == 0) return;

        var applied = new HashSet<Rigidbody>();

        foreach (var col in hits)
        {
            if (!col) continue;

            var rb = col.attachedRigidbody;
            if (rb == null) continue;
            if (rb.isKinematic) continue;

            // The required tag may sit on the rigidbody's object or on the hit collider's own
            // object.
            if (!string.IsNullOrEmpty(requiredTag))
            {
                bool ok = rb.CompareTag(requiredTag) || col.CompareTag(requiredTag);
                if (!ok) continue;
            }

            // A body with several colliders in range is pushed only once; the set records the
            // bodies already handled.
            if (!applied.Add(rb)) continue;

            if (respectObstacles)
            {
                var dir = (rb.worldCenterOfMass - position);
                float dist = dir.magnitude;
                // Within a millimetre the ray has no usable direction, so a body at the blast
                // point is not checked for shielding.
                if (dist > 0.001f)
                {
                    // Any collider on obstacleLayers between the blast point and the centre of
                    // mass shields the body; the body's own colliders do not.
                    if (Physics.Raycast(position, dir.normalized, out var hit, dist, obstacleLayers, QueryTriggerInteraction.Ignore) && hit.rigidbody != rb)
                        continue;
                }
            }

            // Waking the body makes sure a sleeping one reacts to the push.
            rb.WakeUp();
            rb.AddExplosionForce(force, position, radius, upwardsModifier, forceMode);

            if (randomTorque > 0f)
            {
                // Torque grows with mass, e.g. randomTorque 0.5 and mass 4 give a random vector up
                // to 2 long, applied with the same force mode.
                Vector3 torque = Random.insideUnitSphere * randomTorque * rb.mass;
                rb.AddTorque(torque, forceMode);
            }
        }
    }
    
    public void ExplodeHere()
    {
        Explode(transform.position);
    }

    private void Update()
    {
        if (clickToExplode && Input.GetMouseButtonDown(0))
        {
            var cam = Camera.main;
            if (!cam) return;

            var ray = cam.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out var hit, maxRayDistance, raycastLayers, QueryTriggerInteraction.Ignore))
                Explode(hit.point);
        }
    }

    private void OnDrawGizmosSelected()
    {
        // A faint filled sphere plus an opaque wire sphere show the radius around this object when
        // it is selected.
        Gizmos.color = new Color(1f, 0.5f, 0f, 0.15f);
        Gizmos.DrawSphere(transform.position, radius);
        Gizmos.color = new Color(1f, 0.5f, 0f, 1f);
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
