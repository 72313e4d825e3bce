/*
 * Serializable UnityEvent with a float and two GameObjects, like IDamageDeal.OutDamage.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class MyDealDmgEvent : UnityEvent<float, GameObject, GameObject>
{
}
