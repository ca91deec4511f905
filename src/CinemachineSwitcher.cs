/*
 * Toggles between the main and computer virtual cameras by playing Animator states. It clears the
 * main camera's Follow while away and restores the target saved in Start only after BlendTime, so
 * the main camera does not track during the blend back.
 */
using System.Collections;
using Unity.Cinemachine;
using UnityEngine;

public class CinemachineSwitcher : MonoBehaviour
{
    [SerializeField] private CinemachineCamera _mainCamera;
    [SerializeField] private CinemachineCamera _computerCamera;
    
    public float BlendTime = 0.5f;

    private Transform _followTarget;

    private bool _isMainCamera = true;

    private Animator _animator;

    void Start()
    {
        _animator = GetComponent<Animator>();
        
        _followTarget = _mainCamera.Follow;
    }

    public void SwitchState()
    {
        if (_isMainCamera)
        {
            _mainCamera.Follow = null;
            
            _animator.Play("ComputerCamera");
        }
        else
        {
            _animator.Play("MainCamera");
            
            StartCoroutine(FollowTargetAfterCameraSwitch());
        }
        
        // Flipped after either branch, so successive calls alternate.
        _isMainCamera = !_isMainCamera;
    }

    private IEnumerator FollowTargetAfterCameraSwitch()
    {
        yield return new WaitForSeconds(BlendTime);
        
        _mainCamera.Follow = _followTarget;
    }
}
