// Stand-in of the AlraTec ad SDK's wrapper: shows a commercial interstitial and tells its Closed handlers so.
public static class CustomAdWrapper
{
    /// <summary>True while a show started here runs, so Closed handlers know the ad was a commercial one.</summary>
    public static bool lastShowIsCommercial;

    public static void ShowAd()
    {
        lastShowIsCommercial = true;
        AlraTec.Ad.Interstitial.ShowMandatoryInterstitial();
        lastShowIsCommercial = false;
    }
}
