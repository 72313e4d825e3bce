/*
 * Bottle bonus that also asks the touching Player to apply a multi-shot buff.
 */
using UnityEngine;

public class MultiShot : BottleBonus {

	public MultiShot() {
	}

	public override void SendBonus(Collider2D coll) {
		base.SendBonus(coll);
		Player p = coll.GetComponent<Player>();
		if(p)p.SendMessage("ApplyMultiShotBuff", SendMessageOptions.DontRequireReceiver);
	}
}
