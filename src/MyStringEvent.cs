/*
 * Serializable UnityEvent with one string argument, wired in the Inspector.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class MyStringEvent : UnityEvent<string>
{
}
