/*
 * Runs a paged tutorial in which NextPage reveals the next page and its dot, showing Accept
 * instead of Next on the last page. CloseTutorial resets to page one and hides the others. On
 * first run it shows a loading object and loads the profile's last level after three seconds.
 * Otherwise it simply hides itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialManager : MonoBehaviour
{
    private int currentPage = 0;
    public GameObject[] dotsSelectors;
    public GameObject[] pages;
    public GameObject buttonNext;
    public GameObject buttonAccept;
    public GameObject loading;

    public void NextPage()
    {
        pages[currentPage].SetActive(false);
        currentPage++;
        // Earlier dots are never turned off here, so the dots fill up as the pages advance.
        dotsSelectors[currentPage].SetActive(true);
        pages[currentPage].SetActive(true);
        buttonNext.SetActive(!(currentPage == (pages.Length - 1)));
        buttonAccept.SetActive(currentPage == (pages.Length - 1));
    }

    public void CloseTutorial()
    {
        currentPage = 0;
        dotsSelectors[0].SetActive(true);
        pages[0].SetActive(true);

        // Starts at 1 to keep the first page and dot visible, and indexes pages by the dot count,
        // so pages needs at least as many entries.
        for (int i = 1; i < dotsSelectors.Length; i++)
        {
            dotsSelectors[i].SetActive(false);
            pages[i].SetActive(false);
        }

        buttonNext.SetActive(!(currentPage == (pages.Length - 1)));
        buttonAccept.SetActive(currentPage == (pages.Length - 1));

        if (Singleton<GlobalOptions>.Instance.isFirstRun)
        {
            if (loading != null)
                loading.SetActive(true);
            Invoke("LoadScene", 3f);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void LoadScene()
    {
        LoadSceneByName(DataManager.Instance.Profile.LastLevelName);
    }


    public void LoadSceneByName(string levelName)
    {
        if (!string.IsNullOrEmpty(levelName))
            SceneManager.LoadScene(levelName);
    }
}
