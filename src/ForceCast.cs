using UnityEngine;

/// <summary>
/// Применение мины накладывающей теневой урон
/// Компонент на каст заклинания
/// </summary>
public class ForceCast : SpellCast {
    /// <summary>
    /// Префаб мины
    /// </summary>
    public GameObject forcePrefab;

    /// <summary>
    /// Тот, кто кастует
    /// </summary>
    public GameObject master;

    /// <summary>
    /// Урон хантера снизить (в обычном режиме)
    /// </summary>
    public float damage;

    /// <summary>
    /// Длительность уменьшения урона мечем хантера
    /// </summary>
    public float duration;

    /// <summary>
    /// Старт
    /// </summary>
    void Start () {
	
	}

    /// <summary>
    /// Активация каста
    /// </summary>
    protected override void Cast() {
        Debug.Log("Cast ACID");
        // Spawned at the caster and parented to it, so the field moves with the caster.
        var go = Instantiate(forcePrefab, master.transform.position, Quaternion.identity);
        go.transform.parent = master.transform;
        go.transform.localScale = Vector3.one;
        var forceEffect = go.GetComponent<ForceTimed>();
        forceEffect.duration = duration;
        forceEffect.damage = damage;
        // The bonus goes to the caster's own DamageCost.
        forceEffect.target = master;
        forceEffect.Activate();
        // Each cast spends one forceGain from the profile.
        DataManager.Instance.Profile.forceGain--;
        base.Cast();
    }
}
