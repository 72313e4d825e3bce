// Stand-in of the AlraTec ad SDK: interstitials, rewarded videos, the banner's disable switch and the cross-promo banner's cross.
using System;
using UnityEngine;

namespace AlraTec
{
    public static class Ad
    {
        private const string DisabledKey = "AlraTec.Ad.Disabled";
        private static bool crossLocked;

        /// <summary>Raised by a click on the banner's cross; further clicks are ignored until UnlockCross.</summary>
        public static event Action CrossClicked;

        public static void OnCrossClicked()
        {
            if (crossLocked)
            {
                return;
            }
            crossLocked = true;
            if (CrossClicked != null)
            {
                CrossClicked();
            }
        }

        public static void UnlockCross()
        {
            crossLocked = false;
        }

        public static class Interstitial
        {
            public static event Action Impression;
            public static event Action Closed;

            /// <summary>An ad can be shown while ads are not disabled.</summary>
            public static bool IsReady()
            {
                return !Banner.IsAdDisabled();
            }

            /// <summary>Shows an interstitial when one is ready: Impression, then Closed as the user shuts it.</summary>
            public static void ShowMandatoryInterstitial()
            {
                if (!IsReady())
                {
                    return;
                }
                ShownCount++;
                if (Impression != null)
                {
                    Impression();
                }
                if (Closed != null)
                {
                    Closed();
                }
            }

            /// <summary>Host-side read-out: interstitials shown since the process started.</summary>
            public static int ShownCount { get; private set; }
        }

        /// <summary>Nothing in the game shows a rewarded video, so these are never raised here.</summary>
        public static class RewardedVideo
        {
#pragma warning disable CS0067
            public static event Action Impression;
            public static event Action Closed;
#pragma warning restore CS0067
        }

        public static class Banner
        {
            /// <summary>Turns ads off for good; remembered in PlayerPrefs.</summary>
            public static void DisableAd()
            {
                PlayerPrefs.SetInt(DisabledKey, 1);
                PlayerPrefs.Save();
            }

            public static bool IsAdDisabled()
            {
                return PlayerPrefs.GetInt(DisabledKey, 0) == 1;
            }
        }
    }
}
