using UnityEngine;

/// <summary>
/// Основа всех бактерий: щит, через который в бактерию приходит урон.
/// </summary>
public class Bacterio : MonoBehaviour
{
	public TakeDamage myShield;
}
