/*
 * Counts ads closed within a reset window and lets the player claim gift items once that count
 * reaches each item's unlock number. Awake builds one GiftItem per configured content and loads
 * saved progress from PlayerPrefs as JSON. Ad close events call IncreaseProgress. It restarts an
 * expired window, bumps the count, notifies OnProgressChanged, may show the UI panel, and saves.
 * GetAllAward awards every unlocked item not yet claimed and records each one as taken, so it is
 * not awarded again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GiftManager : PersistentSingleton<GiftManager> {
    public GameObject UIPanel {
        get { return m_UIPanel; }
    }
    [NonSerialized]
    GiftData m_Data;
    [SerializeField]
    protected string keyData = "giftdatasavekey";
    [SerializeField]
    protected GameObject m_UIPanel;
    [SerializeField]
    protected GiftContent[] contents;
    [SerializeField]
    protected int maxProgress = 10;
    [SerializeField]
    protected float resetProgressInHours;
    int resetProgressInSeconds;

    public List<GiftItem> AvailableItems { get; private set; }
    public int MaxProgress { get { return maxProgress; } }

    public event Action OnProgressChanged;

    protected override void Awake() {
        base.Awake();
        // Setup runs only when this object is the singleton instance after the base Awake.
        if (s_Instance == this) {
            AvailableItems = new List<GiftItem>();
            for (int i = 0; i < contents.Length; i++) {
                var item = contents[i];
                AvailableItems.Add(new GiftItem { content = item });
            }

            m_Data = new GiftData();
            // Hours become whole seconds, e.g. 24 gives 86400 and 1.5 gives 5400.
            resetProgressInSeconds = Mathf.FloorToInt(resetProgressInHours * 3600);

            // Load overwrites the fresh GiftData in place, so fields absent from the saved JSON
            // keep their defaults.
            Load();
        }
    }

    public int AdShowNumber() {
        return m_Data.adShow;
    }

    void OnEnable() {
        AlraTec.Ad.Interstitial.Closed += Interstitial_Closed;
        AlraTec.Ad.RewardedVideo.Closed += RewardedVideo_Closed;
    }

    void OnDisable() {
        AlraTec.Ad.Interstitial.Closed -= Interstitial_Closed;
        AlraTec.Ad.RewardedVideo.Closed -= RewardedVideo_Closed;
    }

    void Interstitial_Closed() {
        // Interstitials count only when the wrapper marks the last one as commercial; rewarded
        // videos always count.
        if (CustomAdWrapper.lastShowIsCommercial)
            IncreaseProgress();
    }

    void RewardedVideo_Closed() {
        IncreaseProgress();
    }

    [ContextMenu("Increase progress")]
    void IncreaseProgress() {
        // Once now passes start plus the window, the data is replaced by a fresh record started
        // now before the count is bumped.
        if (GetTime() > m_Data.progressStartAt + resetProgressInSeconds) {
            m_Data = new GiftData { progressStartAt = GetTime() };
            m_Data.adShow++;
            FireProgressAction();
        } else {
            m_Data.adShow++;
            FireProgressAction();
        }

        // The panel opens only after the first run, while the count is at most maxProgress, and
        // when it is not already shown. With maxProgress 10, the 11th ad in a window leaves it
        // closed.
        if (!Singleton<GlobalOptions>.Instance.isFirstRun &&
            m_Data.adShow <= maxProgress &&
            !m_UIPanel.activeInHierarchy) {
            m_UIPanel.SetActive(true);
        }

        Save();
    }

    void FireProgressAction() {
        if (OnProgressChanged != null)
            OnProgressChanged();
    }

    public GiftItem GetItemByID(string id) {
        for (int i = 0; i < AvailableItems.Count; i++) {
            var item = AvailableItems[i];
            if (item.ItemID == id) {
                return item;
            }
        }

        // Unknown IDs throw rather than return null.
        throw new InvalidOperationException("Cannot find an item with that ID");
    }

    public int GetCountGiftItems() {
        return AvailableItems.Count;
    }

    /// <summary>
    /// Returns the seconds left in the window, from 0 to the window length. An expired window is
    /// reset first, so right after a reset this equals the window length.
    /// </summary>
    public int GetTimeLeft() {
        ResetOnTimeLeft();
        return Mathf.Abs(m_Data.progressStartAt + resetProgressInSeconds - GetTime());
    }

    void ResetOnTimeLeft() {
        // Unlike IncreaseProgress, this restart leaves the count alone and saves at once.
        if (GetTime() > m_Data.progressStartAt + resetProgressInSeconds) {
            m_Data = new GiftData { progressStartAt = GetTime() };
            Save();
        }
    }

    public void GetAllAward() {
        for (int i = 0; i < AvailableItems.Count; i++) {
            var item = AvailableItems[i];
            // An item qualifies once the ad count reaches its unlock number and it has not been
            // claimed.
            if ((m_Data.adShow >= item.UnlockNumber) && !IsGiftTaked(item.ItemID)) {
                RewardItem(item.ItemID);
            }
        }
    }

    void RewardItem(string itemID) {
        var item = GetItemByID(itemID);
        // Checked again so a direct call cannot award an item twice.
        if (!IsGiftTaked(item.ItemID)) {
            item.Award();
            SetGiftTaked(item.ItemID);
        }
    }

    int GetTime() {
        // Returns whole seconds since this fixed epoch, floored. Only differences between calls
        // are used.
        var minDateTime = new DateTime(1970, 01, 01, 08, 00, 00, DateTimeKind.Utc);
        var cur = DateTime.UtcNow;
        var curDouble = (cur - minDateTime).TotalSeconds;
        return (int) Math.Floor(curDouble);
    }

    void Save() {
        // Stored as JSON under keyData; Load reads the same key.
        string json = JsonUtility.ToJson(m_Data);
        PlayerPrefs.SetString(keyData, json);
    }

    bool Load() {
        var loaded = false;
        if (PlayerPrefs.HasKey(keyData)) {
            JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString(keyData), m_Data);
            loaded = true;
        }

        return loaded;
    }

    void Delete() {
        PlayerPrefs.DeleteKey(keyData);
    }

    void SetGiftTaked(string giftId, bool setTaked = true) {
        // Marking adds the ID once; passing false removes it instead. Every call saves.
        if (!m_Data.takedGifts.Contains(giftId) && setTaked != false) {
            m_Data.takedGifts.Add(giftId);
        } else if (!setTaked) {
            m_Data.takedGifts.Remove(giftId);
        }

        Save();
    }

    public bool IsGiftTaked(string giftId) {
        return m_Data.takedGifts.Contains(giftId);
    }
}
