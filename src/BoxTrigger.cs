/*
 * While the player is inside this trigger, it freezes the chosen position axes on both the player
 * and the parent Rigidbody, plus the player's Y rotation, and sets the push animation flag. On
 * exit both constraint sets are restored from values saved earlier.
 */
using UnityEngine;

public class BoxTrigger : MonoBehaviour
{
    public RigidbodyConstraints FreezePositionConstraint;
    private Rigidbody _rb;
    private RigidbodyConstraints _defaultConstraints;
    private RigidbodyConstraints _playerDefaultConstrains;

    private void Awake()
    {
        // Looks upward from this object, so the box Rigidbody may sit on this object or any
        // parent.
        _rb = GetComponentInParent<Rigidbody>();

        _defaultConstraints = _rb.constraints;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            Rigidbody rb = other.gameObject.GetComponent<Rigidbody>();

            _playerDefaultConstrains = rb.constraints;

            // |= adds the frozen axes on top of existing constraints without clearing any.
            rb.constraints |= FreezePositionConstraint | RigidbodyConstraints.FreezeRotationY;

            _rb.constraints |= FreezePositionConstraint;
            
            other.gameObject.GetComponent<PlayerMover>()._animator.SetBool("isPush", true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            other.gameObject.GetComponent<Rigidbody>().constraints = _playerDefaultConstrains;

            _rb.constraints = _defaultConstraints;

            other.gameObject.GetComponent<PlayerMover>()._animator.SetBool("isPush", false);
        }
    }
}
