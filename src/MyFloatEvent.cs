/*
 * Serializable UnityEvent with one float argument, wired in the Inspector.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class MyFloatEvent : UnityEvent<float>
{
}
