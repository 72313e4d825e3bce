/*
 * Shows the current and next-level numbers of the skill picked by SetHint, using per-level info
 * from SkillAdjuster and skill points from the player profile. Update refreshes every frame; id 0
 * is the acid skill, 1 the shield and 2 the freeze skill, and other ids leave the view as it was.
 * Each skill fills a main row, acid and shield also fill a second row, and all three show the
 * current level's cooldown and duration. At level 30 or above the next-level values and arrows are
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintSkillView : MonoBehaviour
{
    private int id;
    [Header ("Main Param")]
    public GameObject mainParam;
    public Text label;
    public Text currentValue;
    public Text nextValue;
    public GameObject arrow;

    [Header("Slave Param")]
    public GameObject slaveParam;
    public Text labelSlave;
    public Text currentSlaveValue;
    public Text nextSlaveValue;
    public GameObject arrowSlave;

    public Text description;
    public Text cooldownText;
    public Text durationText;

    public void SetHint(int value)
    {
        id = value;
    }

    void Update()
    {
        switch (id)
        {
            case 0:
                SetupPoisonHint();
                break;
            case 1:
                SetupShieldHint();
                break;
            case 2:
                SetupFreezeHint();
                break;
        }
    }

    private void SetupShieldHint()
    {
        int shieldLevel = DataManager.Instance.Profile.powerSkillPoints;
        mainParam.SetActive(true);
        slaveParam.SetActive(true);
        // Next-level info is still fetched below at level + 1, but its texts stay hidden from
        // level 30 up.
        if (shieldLevel >= 30)
        {
            SetActiveNextParam(false);
        }
        else
        {
            SetActiveNextParam(true);
        }
        var curInfo = SkillAdjuster.GetShieldSkillInfo(shieldLevel);
        var nextInfo = SkillAdjuster.GetShieldSkillInfo(shieldLevel + 1);

        label.text = Words.GetWords("bacterio_64");
        labelSlave.text = Words.GetWords("bacterio_65");
        currentValue.text = string.Format("{0}", Mathf.RoundToInt(curInfo.BaseHP));
        nextValue.text = string.Format("{0}", Mathf.RoundToInt(nextInfo.BaseHP));
        currentSlaveValue.text = string.Format("{0}%", Mathf.RoundToInt(curInfo.PercentFromMaxHp));
        nextSlaveValue.text = string.Format("{0}%", Mathf.RoundToInt(nextInfo.PercentFromMaxHp));

        // Cooldown and duration show only the current level's values, rounded to whole numbers.
        cooldownText.text = Mathf.RoundToInt(curInfo.Cooldown).ToString();
        durationText.text = Mathf.RoundToInt(curInfo.Duration).ToString();
        description.text = Words.GetWords("bacterio_63");
    }

    private void SetupPoisonHint()
    {
        int poisLvl = DataManager.Instance.Profile.acidSkillPoints;
        mainParam.SetActive(true);
        slaveParam.SetActive(true);
        if (poisLvl >= 30)
        {
            SetActiveNextParam(false);
        }
        else
        {
            SetActiveNextParam(true);
        }
        var curInfo = SkillAdjuster.GetAcidSkillInfo(poisLvl);
        var nextInfo = SkillAdjuster.GetAcidSkillInfo(poisLvl + 1);

        label.text = Words.GetWords("bacterio_61");
        labelSlave.text = Words.GetWords("bacterio_62");
        currentValue.text = string.Format("{0}%", Mathf.RoundToInt(curInfo.InitDamagePercent));
        nextValue.text = string.Format("{0}%", Mathf.RoundToInt(nextInfo.InitDamagePercent));
        currentSlaveValue.text = string.Format("{0}", Mathf.RoundToInt(curInfo.PeriodicDamage));
        nextSlaveValue.text = string.Format("{0}", Mathf.RoundToInt(nextInfo.PeriodicDamage));

        cooldownText.text = Mathf.RoundToInt(curInfo.Cooldown).ToString();
        durationText.text = Mathf.RoundToInt(curInfo.Duration).ToString();
        // Replaces the literal 10% in the localized description with the current rounded percent
        // inside a colour tag, so 12.4 appears as <color=#68F32D>12%</color>; a text without that
        // exact substring is left as is.
        description.text = Words.GetWords("bacterio_60").Replace("10%", "<color=#68F32D>" + Mathf.RoundToInt(curInfo.InitDamagePercent) + "%</color>");
    }

    private void SetupFreezeHint()
    {
        int freezLvl = DataManager.Instance.Profile.freezSkillPoints;
        mainParam.SetActive(true);
        // Freeze uses only the main row, so the second row is hidden.
        slaveParam.SetActive(false);
        if (freezLvl >= 30)
        {
            SetActiveNextParam(false);
        }
        else
        {
            SetActiveNextParam(true);
        }
        var curInfo = SkillAdjuster.GetFreezeSkillInfo(freezLvl);
        var nextInfo = SkillAdjuster.GetFreezeSkillInfo(freezLvl + 1);
        
        label.text = Words.GetWords("bacterio_67");
        currentValue.text = string.Format("{0}%", Mathf.RoundToInt(curInfo.Percent));
        nextValue.text = string.Format("{0}%", Mathf.RoundToInt(nextInfo.Percent));

        cooldownText.text = Mathf.RoundToInt(curInfo.Cooldown).ToString();
        durationText.text = Mathf.RoundToInt(curInfo.Duration).ToString();
        description.text = Words.GetWords("bacterio_66");
    }

    /// <summary>
    /// Toggles the next-value texts and arrows of both rows together, whether or not the second row
    /// is active.
    /// </summary>
    private void SetActiveNextParam(bool value)
    {
        arrow.SetActive(value);
        nextValue.gameObject.SetActive(value);
        arrowSlave.SetActive(value);
        nextSlaveValue.gameObject.SetActive(value);
    }
}
