/*
 * Spell that attaches a small-speed effect to its master object. It configures the effect, starts
 * it, and uses up one speed charge from the profile.
 */
using UnityEngine;

public class SmallSpeedCast : SpellCast {

    public GameObject smallspeedPrefab;

    public GameObject master;

    public float bonus;

    public float duration;

    protected override void Cast()
    {
        Debug.Log("Cast smallspeed");
        var eff = Instantiate(smallspeedPrefab, master.transform.position, Quaternion.identity);
        eff.transform.parent = master.transform;
        // Scale is reset after parenting, so the effect keeps unit local scale whatever the
        // master's scale is.
        eff.transform.localScale = Vector3.one;
        var smallspeed = eff.GetComponent<SmallSpeedEffect>();
        smallspeed.bonus = bonus;
        smallspeed.duration = duration;
        smallspeed.target = master;
        // Bonus, duration and target are set before Activate, because activation reads them.
        smallspeed.Activate();
        DataManager.Instance.Profile.speedGain--;
        base.Cast();
    }
}
