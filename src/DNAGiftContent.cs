/*
 * Defines a gift content asset. When it is awarded, it adds its DNA amount to the profile's free
 * DNA and plays its award sound.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DNAItem", menuName = "DNA gift item", order = 1)]
public class DNAGiftContent : GiftContent {
    [SerializeField]
    protected int m_DNA;
    [SerializeField]
    protected AudioClip m_AwardSound;

    public int DNA {
        get { return m_DNA; }
    }

    public override void Award() {
        // The DNA and sound steps are each skipped on their own when their manager or clip is
        // absent.
        if (DataManager.Instance != null) {
            DataManager.Instance.Profile.freeDNA += m_DNA;
        }

        if ((SoundManager.Instance != null) &&
            (m_AwardSound != null)) {
            SoundManager.Instance.PlayShotSingleSFX(m_AwardSound);
        }
    }
}
