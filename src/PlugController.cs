using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Counts only wire ends of its own colour; another colour plugged in or taken out raises nothing.
/// </summary>
public class PlugController : MonoBehaviour
{
    public UnityEvent OnWirePlugged;
    public UnityEvent OnWireUnplugged;
    [SerializeField] private WireType _wireType;

    public void SetWire(WireType wireType)
    {
        if (wireType == _wireType)
        {
            OnWirePlugged.Invoke();
        }
    }

    public void UnsetWire(WireType wireType)
    {
        if (wireType == _wireType)
        {
            OnWireUnplugged.Invoke();
        }
    }
}
