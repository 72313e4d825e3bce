/*
 * Forwards damage to the target's Bacterio shield. The event is raised only after the shield has
 * taken it.
 */
using UnityEngine;

public class DealDamage : MonoBehaviour {

	public MyDealDmgEvent onApply = new MyDealDmgEvent();

	void Start () {
	}

	public void Apply(float dmg, GameObject damageDealer, GameObject to)
	{
		TakeDamage dmgReciver = to.transform.GetComponent<Bacterio> ().myShield;
		// With no shield, nothing is applied and onApply stays silent.
		if(dmgReciver == null)
			return;
		dmgReciver.Apply (dmg, damageDealer);
		onApply.Invoke (dmg, damageDealer, to);
	}
}
