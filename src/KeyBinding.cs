using UnityEngine;

/// <summary>
/// Holds whether key input is blocked while a dialog is up.
/// </summary>
public class KeyBinding : Singleton<KeyBinding>
{
    protected KeyBinding() { }

    public static KeyBinding instance
    {
        get { return Instance; }
    }

    public bool block;
}
