using UnityEngine;

/// <summary>
/// Тот, кто получает урон (InnerDamage) и наносит его другим (OutDamage).
/// </summary>
public interface IDamageDeal
{
	void InnerDamage(float dmg, GameObject from);

	void OutDamage(float dmg, GameObject from, GameObject to);
}
