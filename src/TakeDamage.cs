using UnityEngine;

/// <summary>
/// Приемник урона: передает урон своей бактерии (IDamageDeal на этом объекте или выше).
/// </summary>
public class TakeDamage : MonoBehaviour
{
	public void Apply(float dmg, GameObject from)
	{
		IDamageDeal owner = GetComponentInParent<IDamageDeal>();
		if (owner != null)
		{
			owner.InnerDamage(dmg, from);
		}
	}
}
