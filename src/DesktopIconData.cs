/*
 * Inspector entry for one desktop icon: its caption, its sprite and the window a click opens.
 */
using System;
using UnityEngine;

[Serializable]
public class DesktopIconData
{
    public string title;
    public Sprite icon;
    public WindowEnum windowEnum;
}
