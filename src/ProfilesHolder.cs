/*
 * Holds the ally and enemy profile lists for a match and builds random bot profiles.
 * CreateUniqueProfile first sets a name, a level near the player's and base stats, then spends the
 * bot's free points using a curve sampled with random input. Names are redrawn until neither list
 * contains them. Both lists can be sorted in place, highest level first or most kills first.
 */
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;

public class ProfilesHolder : Singleton<ProfilesHolder>
{
    public List<ProfileData> AlliesProfiles = new List<ProfileData>();
    public List<ProfileData> EnemiesProfiles = new List<ProfileData>();


    protected ProfilesHolder(){}

    private void Awake() {
        if (Singleton<ProfilesHolder>.Instance != null)
            return;
    }

    public void ClearAllProfiles()
    {
        AlliesProfiles.Clear();
        EnemiesProfiles.Clear();
    }

    public void AddAllyProfile(ProfileData value)
    {
        AlliesProfiles.Add(value);
    }

    public void AddEnemyProfile(ProfileData value)
    {
        EnemiesProfiles.Add(value);
    }

    public void SortProfilesByLevel()
    {
        AlliesProfiles.Sort(ComparatorLevelDown);
        EnemiesProfiles.Sort(ComparatorLevelDown);
    }
    public void SortProfilesByKills()
    {
        AlliesProfiles.Sort(ComparatorKillDown);
        EnemiesProfiles.Sort(ComparatorKillDown);
    }
    
    public ProfileData CreateUniqueProfile(AnimationCurve randomCurve)
    {
        ProfileData profile = new ProfileData();
        RandomizeOnStartProfile(profile);
        ExpendFreePoints(profile, randomCurve);
        return profile;
    }

    private void ExpendFreePoints(ProfileData profile, AnimationCurve randomCurve)
    {
        // Each elemental skill gets 0 to 24 points, because the int overload of Random.Range
        // excludes 25.
        profile.freezSkillPoints = Random.Range(0, 25);
        profile.acidSkillPoints = Random.Range(0, 25);
        profile.powerSkillPoints = Random.Range(0, 25);
        // The loop runs until every free point is spent. A curve value that floors outside 0 to 2
        // spends nothing and draws again, so the curve must return values in that range for some
        // inputs.
        while (profile.freePoints > 0)
        {
            // Example: a curve value of 1.7 floors to 1 and adds a force point.
            switch (Mathf.FloorToInt(randomCurve.Evaluate(Random.value)))
            {
                case 0:
                    profile.healthPoints += 1;
                    profile.freePoints -= 1;
                    break;
                case 1:
                    profile.forcePoints += 1;
                    profile.freePoints -= 1;
                    break;
                case 2:
                    profile.speedPoints += 1;
                    profile.freePoints -= 1;
                    break;
            }
        }
    }

    public void RandomizeOnStartProfile(ProfileData profile)
    {
        profile.id = "1";
        profile.nameUser = GetUniqueName();

        // Bot levels are centred on the player's level and spread by a range taken from
        // StatCalculator.
        int maxRange = DataManager.Instance.Profile.level + StatCalculator.Instance.RangeLevelBotByLevel(DataManager.Instance.Profile.level);
        int minRange = DataManager.Instance.Profile.level - StatCalculator.Instance.RangeLevelBotByLevel(DataManager.Instance.Profile.level);

        // minRange is raised to 1 so no bot starts below level 1.
        if (minRange < 1)
        {
            minRange = 1;
        }

        // The upper bound is excluded. Example: player level 10 with a range of 3 gives bot levels
        // 7 to 12.
        profile.level = Random.Range(minRange, maxRange);

        // A bot gets one free point per level above 1, so a level 7 bot has 6 points to spend.
        profile.freePoints = profile.level - 1;
        profile.healthPoints = 0;
        profile.forcePoints = 0;
        profile.speedPoints = 0;
        profile.forceGain = 10;
        profile.healthGain = 10;
        profile.speedGain = 10;
        profile.isMine = false;
    }

    private string GetUniqueName()
    {
        string name = string.Empty;
        bool IsUnique = false;
        while (!IsUnique)
        {
            IsUnique = true;
            // The drawn name is checked against both lists and redrawn until unused, so the name
            // source must offer more names than there are profiles.
            name = Singleton<Names>.Instance.GetNameRandom();
            foreach(ProfileData item in AlliesProfiles)
            {
                if (item.nameUser.Equals(name))
                {
                    IsUnique = false;
                }
            }

            foreach (ProfileData item in EnemiesProfiles)
            {
                if (item.nameUser.Equals(name))
                {
                    IsUnique = false;
                }
            }
        }

        return name;

    }

    /// <summary>
    /// Компаратор уровней пользователей
    /// </summary>
    int ComparatorLevelUp(ProfileData x, ProfileData y)
    {
        return x.level - y.level;
    }
    
    /// <summary>
    /// ОБРАТНЫЙ Компаратор уровней пользователей
    /// x & y appears to be switched
    /// </summary>
    int ComparatorLevelDown(ProfileData x, ProfileData y)
    {
        // Returns y minus x, so higher levels sort first. Example: levels 3 and 8 give 5, which
        // places 8 before 3.
        return y.level - x.level;
    }

    int ComparatorKillUp(ProfileData x, ProfileData y)
    {
        int result = x.KillCount - y.KillCount;
        if (result == 0)
        {
            result = y.DeathCount - x.DeathCount;
        }
        return result;
    }

    int ComparatorKillDown(ProfileData x, ProfileData y)
    {
        // Most kills come first; on a tie, fewer deaths come first.
        int result =  y.KillCount - x.KillCount;
        if (result == 0)
        {
            result = x.DeathCount - y.DeathCount;
        }
        return result;
    }

}
