/*
 * Holds the settings that decide when to ask for a rating. The defaults require internet, need no
 * minimum session count or launch delay, and set a postpone cooldown of 22 hours (79,200 seconds).
 */
using UnityEngine;

public class RateConditions
{
    public bool RequireInternetConnection { get; set; }

    public int MinSessionCount { get; set; }

    public int DelayAfterLaunchInSeconds { get; set; }

    public int PostponeCooldownInSeconds { get; set; }

    public RateConditions()
    {
        MinSessionCount = 0;
        DelayAfterLaunchInSeconds = 0;
        PostponeCooldownInSeconds = 22 * 60 * 60;

        RequireInternetConnection = true;
    }
}
