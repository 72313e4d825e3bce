/*
 * Serializable UnityEvent passing a string and a float, Inspector-wired.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class MyStringFloatEvent : UnityEvent<string, float>
{
}
