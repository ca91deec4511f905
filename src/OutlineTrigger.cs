/*
 * Turns the rendering-layer outline on the assigned object on while the Player is inside this
 * trigger, and off when the Player leaves.
 */
using UnityEngine;

public class OutlineTrigger : MonoBehaviour
{
    [SerializeField] 
    private GameObject _outlinedObject;
    
    private void Start()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            OutlineByRenderingLayer.SetOutlined(_outlinedObject, true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            OutlineByRenderingLayer.SetOutlined(_outlinedObject, false);
        }
    }
}
