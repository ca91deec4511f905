/*
 * Switches the entering player into or out of flying, depending on this trigger's fly flag.
 */
using UnityEngine;

public class FlyTrigger : MonoBehaviour
{
    [SerializeField]private bool fly;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (fly)
            {
                other.GetComponent<PlayerMover>().Fly();
            }
            else
            {
                other.GetComponent<PlayerMover>().StopFly();
            }
        }
    }
}
