/*
 * Tracks which scene the player last played and loads it. Start reads the name from an old
 * PlayerPrefs key and moves it into the profile, or otherwise reads it from the profile. Start can
 * then replace the name with the active scene, and on a first run it loads the stored scene after
 * three seconds. The static GetStageNumber overloads turn level names into stage numbers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class LevelNamesSaver : MonoBehaviour
{
    static Dictionary<string, int> rm;
    static Dictionary<string, int> rn;

    public string SavedLevelName = string.Empty;
    public static string LastLevelName = string.Empty;
    public bool needSaveName;
    public bool needLoadFirstScene;

    void Awake()
    {

    }

    void Start()
    {
        // The PlayerPrefs key is read once, copied into the profile, saved and deleted, so the
        // profile is the only source after that.
        if (PlayerPrefs.HasKey("lastlevelname"))
        {
            LastLevelName = PlayerPrefs.GetString("lastlevelname", "tutorial1");
            PlayerPrefs.DeleteKey("lastlevelname");
            DataManager.Instance.Profile.LastLevelName = LastLevelName;
            DataManager.Instance.Save();
        }
        else
        {
            LastLevelName = DataManager.Instance.Profile.LastLevelName;
        }
        SavedLevelName = LastLevelName;

        if (needSaveName)
        {
            // Scenes that set needSaveName record themselves as the last level in the profile.
            LastLevelName = SceneManager.GetActiveScene().name;
            SavedLevelName = LastLevelName;
            DataManager.Instance.Profile.LastLevelName = LastLevelName;
        }

        if (needLoadFirstScene && Singleton<GlobalOptions>.Instance.isFirstRun)
        {
            LoadSceneTimed(3f);
        }
    }

    public void LoadSceneTimed(float time = 0)
    {
        // Invoke finds the method by its name string, so renaming LoadScene breaks this delayed
        // call.
        Invoke("LoadScene", time);
    }

    public void LoadScene()
    {
        LoadSceneByName(LastLevelName);
    }

    public void LoadSceneByName(string levelName)
    {
        // A null or empty name loads nothing.
        if (!string.IsNullOrEmpty(levelName))
        {
            SceneManager.LoadScene(levelName);
        }
    }

    /// <summary>
    /// Both tutorials and stage1 map to stage 1. Any name that is not listed also falls back to 1.
    /// </summary>
    public static int GetStageNumber()
    {
        switch (LastLevelName)
        {
            case "tutorial1":
                return 1;
            case "stage1":
                return 1;
            case "tutorial2":
                return 1;
            case "stage2":
                return 2;
            case "stage3":
                return 3;
            case "stage4":
                return 4;
            case "stage5":
                return 5;
            default:
                break;
        }
        return 1;
    }

    public static int GetStageNumber(string value)
    {
        switch (value)
        {
            case "tutorial1":
                return 1;
            case "stage1":
                return 1;
            case "tutorial2":
                return 1;
            case "stage2":
                return 2;
            case "stage3":
                return 3;
            case "stage4":
                return 4;
            case "stage5":
                return 5;
            default:
                break;
        }
        return 1;
    }
}
