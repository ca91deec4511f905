/*
 * Moves this object onto the player every frame, fetching the player's transform from GameManager
 * on first use.
 */
using UnityEngine;

public class AudioListenerController : MonoBehaviour
{
    private Transform _playerTransform;

    private void Update()
    {
        if (!_playerTransform)
        {
            _playerTransform = GameManager.Instance.PlayerManager.transform;
        }

        transform.position = _playerTransform.position;
    }
}
