using System;
using UnityEngine;

/// <summary>
/// The root of a window prefab of WindowManager's catalog. Close only hides it, so WindowManager can
/// show it again and still counts it.
/// </summary>
public class UIWindow : MonoBehaviour
{
    public event Action<UIWindow> Destroyed;

    public void Open()
    {
        gameObject.SetActive(true);
        BringToFront();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void BringToFront()
    {
        // The last sibling is drawn above the others.
        transform.SetAsLastSibling();
    }

    private void OnDestroy()
    {
        Destroyed?.Invoke(this);
    }
}
