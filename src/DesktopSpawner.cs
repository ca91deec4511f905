/*
 * On Start, instantiates one icon prefab under the grid parent for every configured entry and
 * passes that entry to its Setup; an empty list spawns nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class DesktopSpawner : MonoBehaviour
{
    [SerializeField] private Transform _gridParent;
    [SerializeField] private DesktopIcon _iconPrefab;
    [SerializeField] private List<DesktopIconData> _icons;

    void Start()
    {
        foreach (var icon in _icons)
            Instantiate(_iconPrefab, _gridParent).Setup(icon);
    }
}
