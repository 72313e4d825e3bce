/*
 * Fills three Text fields with the current and next-level value of the ability chosen by SetHint,
 * plus its localized description. Update rewrites them every frame from the player profile, so the
 * shown values follow point changes while the hint is open; an id other than 0, 1 or 2 leaves the
 * texts unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintAbilitiesView : MonoBehaviour
{
    private int id;
    public Text currentValue;
    public Text nextValue;
    public Text description;

    public void SetHint(int value)
    {
        id = value;
    }

    void Update ()
    {
        switch (id)
        {
            case 0:
                SetupForceHint();
                break;
            case 1:
                SetupHealthHint();
                break;
            case 2:
                SetupSpeedHint();
                break;
        }
    }

    private void SetupHealthHint()
    {
        int healthPoints = DataManager.Instance.Profile.healthPoints;
        int hp = UnityEngine.Mathf.RoundToInt(StatCalculator.Instance.CalcStatByIdByLevel(1, healthPoints));
        int hp1 = UnityEngine.Mathf.RoundToInt(StatCalculator.Instance.CalcStatByIdByLevel(1, healthPoints + 1));
        currentValue.text = hp.ToString();
        nextValue.text = hp1.ToString();
        description.text = Words.GetWords("bacterio_56");
    }

    private void SetupForceHint()
    {
        int forcePoints = DataManager.Instance.Profile.forcePoints;
        // Damage is the stat for the current and next point count, scaled by playerDamageRatio and
        // then rounded.
        int damage = UnityEngine.Mathf.RoundToInt(StatCalculator.Instance.CalcStatByIdByLevel(2, forcePoints) * StatCalculator.Instance.playerDamageRatio);
        int damage1 = UnityEngine.Mathf.RoundToInt(StatCalculator.Instance.CalcStatByIdByLevel(2, forcePoints + 1) * StatCalculator.Instance.playerDamageRatio);
        currentValue.text = damage.ToString();
        nextValue.text = damage1.ToString();
        description.text = Words.GetWords("bacterio_55");
    }

    private void SetupSpeedHint()
    {
        int speedPoints = DataManager.Instance.Profile.speedPoints;
        // Speed is 100 plus 5 per point, so 4 points show 120 and 125 as the next value.
        float speed = speedPoints * 5 + 100;
        float speed1 = (speedPoints + 1) * 5 + 100;
        currentValue.text = string.Format("{0}", speed);
        nextValue.text = string.Format("{0}", speed1);
        description.text = Words.GetWords("bacterio_57");
    }
}
