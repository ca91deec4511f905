/*
 * Drives the player rigidbody each physics step. It pushes the body along the last input
 * direction, turns it toward that direction and caps its speed. While PlayerManager is anchored,
 * it also keeps the body within MaxAnchorDistance of the anchor. Fly and StopFly switch between a
 * gravity-free mode at fixed height and a grounded mode with gravity, stronger force and heavier
 * damping.
 */
using UnityEngine;

public class PlayerMover : MonoBehaviour
{
    private Rigidbody _playerRigidbody;
    private PlayerManager _playerManager;
    private Vector3 _moveDirection;

    [SerializeField] private float turnSpeed = 720f;
    
    public Animator _animator;

    [SerializeField]
    private float _speed = 10f;
    
    [SerializeField]
    private float _maxSpeed = 15f;
    
    [SerializeField]
    private float _drag = 0.5f;

    [SerializeField]
    private AudioSource _fireAudioSource;
    
    [SerializeField]
    private GameObject[] fireEffects;
    
    void Start()
    {
        _playerManager = GetComponent<PlayerManager>();
        
        _playerRigidbody = GetComponent<Rigidbody>();
        // Fly, called next, sets its own damping over this one, so play starts in flying mode.
        _playerRigidbody.linearDamping = _drag;
        
        Fly();
    }
    
    /// <summary>
    /// Force and rotation are applied first, and the anchor clamp runs last in each step.
    /// </summary>
    public void FixedUpdate()
    {
        Move();
        Rotate();
        HandleAnchoring();
    }

    public void StartMoving(Vector3 direction)
    {
        // Normalised, so any non-zero input gives full force, while a zero vector stays zero.
        _moveDirection = direction.normalized;
    }

    private void Move()
    {
        // Because the direction is normalised, this threshold only filters out the zero vector.
        if (_moveDirection.magnitude < 0.3f)
        {
            return;
        }

        _playerRigidbody.AddForce(_moveDirection * _speed, ForceMode.Force);
        _animator.SetBool("isWalk", true);
        // The fire sound and effects start when flying and not yet playing. They stop when
        // grounded but still playing.
        if (!_fireAudioSource.isPlaying && _animator.GetBool("isFly"))
        {
            _fireAudioSource.Play();
            foreach (var fireEffect in fireEffects)
            {
                fireEffect.SetActive(true);
            }
        } else if (!_animator.GetBool("isFly") && _fireAudioSource.isPlaying)
        {
            _fireAudioSource.Stop();
            foreach (var fireEffect in fireEffects)
            {
                fireEffect.SetActive(false);
            }
        }

        // Velocity above _maxSpeed is scaled back onto the limit, e.g. 20 becomes 15 with the
        // defaults.
        if (_playerRigidbody.linearVelocity.magnitude > _maxSpeed)
        {
            _playerRigidbody.linearVelocity = _playerRigidbody.linearVelocity.normalized * _maxSpeed;
        }
    }
    
    private void Rotate()
    {
        if (_moveDirection.sqrMagnitude < 0.0001f) return;
        
        Quaternion targetRot = Quaternion.LookRotation(_moveDirection, Vector3.up);
        // The body turns at most turnSpeed degrees per second, e.g. 720 over a 0.02 s step gives
        // 14.4 degrees.
        Quaternion newRot = Quaternion.RotateTowards(_playerRigidbody.rotation, targetRot, turnSpeed * Time.fixedDeltaTime);
        _playerRigidbody.MoveRotation(newRot);
    }

    private void HandleAnchoring()
    {
        if (!_playerManager.IsAnchored)
        {
            return;
        }

        Vector3 anchorPosition = _playerManager.AnchorPosition;
        Vector3 offset = transform.position - anchorPosition;
        float dist = offset.magnitude;
        float maxDistance = _playerManager.MaxAnchorDistance;

        // A max distance of zero or less disables the clamp. Outside the radius the body is placed
        // back on the boundary, e.g. with the anchor at the origin and a limit of 5, (8,0,0)
        // becomes (5,0,0).
        if (maxDistance > 0f && dist > maxDistance)
        {
            Vector3 corrected = anchorPosition + offset.normalized * maxDistance;
            _playerRigidbody.position = corrected;

            Vector3 velocity = _playerRigidbody.linearVelocity;
            Vector3 outward = offset.normalized;
            // Only the outward part of the velocity is removed, so the player can still slide
            // along the boundary or move back in.
            float outwardVelocity = Vector3.Dot(velocity, outward);

            if (outwardVelocity > 0f)
            {
                velocity -= outward * outwardVelocity;
                _playerRigidbody.linearVelocity = velocity;
            }
        }
    }
    
    public void Stop()
    {
        _moveDirection = Vector3.zero;
        // The velocity is only cut by a tenth here, e.g. 10 becomes 9, and damping slows the rest.
        _playerRigidbody.linearVelocity = Vector3.Lerp(_playerRigidbody.linearVelocity, Vector3.zero, 0.1f);
        _animator.SetBool("isWalk", false);
        _fireAudioSource.Stop();
        foreach (var fireEffect in fireEffects)
        {
            fireEffect.SetActive(false);
        }
    }

    public void Fly()
    {
        _playerRigidbody.useGravity = false;
        // Freezing Y holds the player at its current height while flying.
        _playerRigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
        _animator.SetBool("isFly", true);

        _speed = 8f;
        _playerRigidbody.linearDamping = 1f;
        GameManager.Instance.TurnOnSphere();
    }

    public void StopFly()
    {
        _playerRigidbody.useGravity = true;
        _playerRigidbody.constraints = RigidbodyConstraints.FreezeRotation;
        _animator.SetBool("isFly", false);
        _speed = 50f;
        _playerRigidbody.linearDamping = 10f;
        
        GameManager.Instance.TurnOffSphere();
    }
}
