/*
 * Counts one pickup in GameManager when the player touches it, then removes itself.
 */
using UnityEngine;

public class Decryptor : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            GameManager.Instance.TakeDecryptor();
            Destroy(gameObject);
        }
    }
}
