/*
 * Raises QuestEvents.PointReached with the configured id when a collider tagged Player enters this
 * trigger, and ReachPointQuest compares that id against its own.
 */
using UnityEngine;

public class PointTrigger : MonoBehaviour
{
    [SerializeField] private string pointId = "StartPoint";

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            QuestEvents.RaisePointReached(pointId);
        }
    }
}
