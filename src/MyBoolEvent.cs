/*
 * Serializable UnityEvent with one bool argument, wired in the Inspector.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class MyBoolEvent : UnityEvent<bool>
{
}
