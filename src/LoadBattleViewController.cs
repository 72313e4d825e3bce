/*
 * Runs the pre-battle loading screen. On enable it sets the game status to loading, builds ally
 * and enemy bot profiles around the player's own profile, sorts both teams by level and creates
 * one row view for each profile. A coroutine then marks random rows ready over about TimeForLoad
 * seconds and finally marks every row ready. It then waits a second, shows the loader, fades in,
 * starts the timed scene load and disables this object. viewList is rebuilt on each enable and is
 * shared by FillUsersList and the coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadBattleViewController : MonoBehaviour {

    public List<AnimationCurve> RandomCurves;

    public GameObject loader;
    public LevelNamesSaver levelStarter;

    [Header("Lists roots")]
    public RectTransform leftContent;
    public RectTransform rightContent;

    [Header("prefabs item")]
    public UserLoadBattleView playerItem;
    public UserLoadBattleView userLeftItem;
    public UserLoadBattleView userRightItem;

    public int PlayersCount = 5;
    public float TimeForLoad = 5f;

    private List<UserLoadBattleView> viewList;

    private void OnEnable()
    {
		Game.GameStatus = StateGame.Loading;
		// The list must exist before FillUsersList, which adds to it.
		viewList = new List<UserLoadBattleView>();
        GenerateUserProfiles();
        // Both teams are sorted highest level first, so the rows are created in that order.
        Singleton<ProfilesHolder>.Instance.SortProfilesByLevel();
        FillUsersList();
        StartCoroutine("RandomActivateUsersAndLoadGame");
    }
    

    private void OnDisable()
    {
    }

    IEnumerator RandomActivateUsersAndLoadGame()
    {
        float t = TimeForLoad;
        while(t > 0)
        {
            // Example: with TimeForLoad 5 and random steps of 0.2 to 1 second, the loop runs about
            // 5 to 25 times.
            float randomTime = UnityEngine.Random.Range(0.2f, 1f);
            t -= randomTime;
            // The int overload of Random.Range excludes its upper bound, so any row can be picked,
            // including one that is already ready.
            viewList[UnityEngine.Random.Range(0, viewList.Count)].SetActiveState();
            yield return new WaitForSeconds(randomTime);
        }

        // Random picks can miss rows, so every row is forced ready here.
        foreach(UserLoadBattleView view in viewList)
        {
            view.SetActiveState();
        }
        yield return new WaitForSeconds(1f);
        loader.SetActive(true);
        WaveLoaderController.FadeIn();
		SoundManager.Instance.PlayShotSingleSFX("startgame");
        levelStarter.LoadSceneTimed(1f);
        this.gameObject.SetActive(false);
    }

    public void GenerateUserProfiles()
    {
        // The player's stats are reset before the player is added as the first ally.
        DataManager.Instance.Profile.ResetGameStat();
        Singleton<ProfilesHolder>.Instance.ClearAllProfiles();

        Singleton<ProfilesHolder>.Instance.AddAllyProfile(DataManager.Instance.Profile);

        // One ally slot goes to the player, so each side ends up with PlayersCount members. With
        // 5, that is the player plus 4 ally bots against 5 enemy bots.
        for (int i = 0; i < PlayersCount-1; ++i)
        {
            // Each bot gets a curve picked at random from RandomCurves, which must not be empty.
            Singleton<ProfilesHolder>.Instance.AddAllyProfile(Singleton<ProfilesHolder>.Instance.CreateUniqueProfile(RandomCurves[UnityEngine.Random.Range(0, RandomCurves.Count)]));
        }

        for (int i = 0; i < PlayersCount; ++i)
        {
            Singleton<ProfilesHolder>.Instance.AddEnemyProfile(Singleton<ProfilesHolder>.Instance.CreateUniqueProfile(RandomCurves[UnityEngine.Random.Range(0, RandomCurves.Count)]));
        }
    }

    public void FillUsersList()
    {
        leftContent.DestroyChildren();
        rightContent.DestroyChildren();
        ProfileData user;
        for(int i = 0; i < Singleton<ProfilesHolder>.Instance.EnemiesProfiles.Count; ++i)
        {
            user = Singleton<ProfilesHolder>.Instance.EnemiesProfiles[i];
            UserLoadBattleView view = Instantiate(userRightItem, rightContent);
            view.SetUserName(user.nameUser);
            view.SetUserLevel(user.level);
            viewList.Add(view);
        }
        for (int i = 0; i < Singleton<ProfilesHolder>.Instance.AlliesProfiles.Count; ++i)
        {
            user = Singleton<ProfilesHolder>.Instance.AlliesProfiles[i];
            // The player's own row uses playerItem and starts ready, so it is never shown waiting.
            if (user.isMine)
            {
                UserLoadBattleView view = Instantiate(playerItem, leftContent);
                view.SetUserName(user.nameUser);
                view.SetUserLevel(user.level);
                view.SetActiveState();
                viewList.Add(view);
                continue;
            }
            UserLoadBattleView view1 = Instantiate(userLeftItem, leftContent);
            view1.SetUserName(user.nameUser);
            view1.SetUserLevel(user.level);
            viewList.Add(view1);
        }
    }
}
