/*
 * Downloads one asset bundle package from a server folder or StreamingAssets into Unity's
 * versioned cache, then loads a scene. Manager reads the package size, downloads the package with
 * retries, and opens the first-run scene if the package was not cached at startup, or the
 * later-run scene otherwise. While an uncached download runs, progress, speed and remaining time
 * are pushed through three static events.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AssetBundlesLoadManager: MonoBehaviour
{

	public delegate void LoadingProgress(float progress);
	public static event LoadingProgress loadingProgress;

	public delegate void LoadingSpeed(string speed);
	public static event LoadingSpeed loadingSpeed;

	public delegate void LoadingTime(string time);
	public static event LoadingTime loadingTime;

    [Header("Тестовый режим (очистка кэша при каждом запуске):")]
    public bool test;

    [Header("Название первой загружаемой сцены (при первом запуске):")]
    public string nameSceneFirstLoad = "level";

    [Header("Название первой загружаемой сцены (при последующих запусках):")]
    public string nameSceneNextLoad = "level";

    [Header("Папка приложения на сервере:")]
	public string url = string.Empty;

    [Header("Версия для отслеживания актуальности кэша на телефоне, при каждой публикации нужно инкрементировать ёто значении!!!")]
    public int BUNDLEVERSION = 1;

    [Header("Загрузка из StreamingAssets:")]
    public bool isLoadingStreamingAssets;

    private WWW www;
	/// <summary>
	/// Cache version for every lookup and download; it is never reassigned, so it stays 1.
	/// </summary>
	private int version = 1;
	private int countAllPackages = 1;
	private int size = 10;//измеряется в мегабайтах
	/// <summary>
	/// Seconds counted by TimerLoaded; starting at 0.01 keeps the speed and time divisions from
	/// dividing by zero before the first tick.
	/// </summary>
	private float timeLoad = 0.01f;

	private bool isCached;
	private bool isReporting;

	private void Start()
	{
		// The order matters: the cache is cleared before IsCached is checked, and the version is
		// saved only after the comparison. Example: on a first run the stored value is -1, which
		// differs from BUNDLEVERSION, so the cache is cleared, isCached is false and
		// nameSceneFirstLoad is loaded.
		CleaningCach();
		isCached = IsCached();
		SetValueVersionBundle();
		StartCoroutine(Manager());
	}
	
	private bool IsCached()
    {
		if(Caching.IsVersionCached(url + "AssetBundles/" + Utility.GetPlatformName() + "/package", version))
			return true;

		return false;
	}

	private System.Collections.IEnumerator Manager() 
    {
		yield return StartCoroutine(GetSizeAssetBundles());
		yield return StartCoroutine(DownloadAndCache());
		
		if(!isCached)
        {
			LoadScene(nameSceneFirstLoad);
		}
        else 
        {
			LoadScene(nameSceneNextLoad);
		}
	}
	
	private System.Collections.IEnumerator DownloadAndCache() 
    {
		// Repeats the request until it ends without error; each failure calls ErrorMessage and
		// starts a new request.
		while(true)
        {
            if(isLoadingStreamingAssets)
            {
                www = WWW.LoadFromCacheOrDownload(Utility.GetFixStreamingAssetsPath() + Application.streamingAssetsPath + "/AssetBundles/" + Utility.GetPlatformName() + "/package", version);
            }
            else 
            {
				www = WWW.LoadFromCacheOrDownload(url + "AssetBundles/" + Utility.GetPlatformName() + "/package", version);
			}

			// Progress, speed and timer reporting run only when the package was not cached at
			// startup, and start once however often the download is retried.
			if(!isCached && !isReporting)
            {
				isReporting = true;
				StartCoroutine(LoadingState());
				StartCoroutine(TimerLoaded());
			}
			
			yield return www; 
			
			if(www.error == null)
            {
				break;
			}
            else 
            {
				ErrorMessage();
			}
		}
	}
	
	private System.Collections.IEnumerator GetSizeAssetBundles()
    {
		while(true)
        {
            if(isLoadingStreamingAssets)
            {
                www = new WWW(Utility.GetFixStreamingAssetsPath() + Application.streamingAssetsPath + "/AssetBundles/" + Utility.GetPlatformName() + "/size.txt");
                yield return www;
            }
            else 
            {
				www = new WWW(url + "AssetBundles/" + Utility.GetPlatformName() + "/size.txt");
				yield return www;
			}

			if(www.error == null)
            {
				// The file holds a byte count, turned into whole megabytes by integer division:
				// 25600000 becomes 25, and anything under 1000000 becomes 0.
				size = System.Convert.ToInt32(www.text) / 1000000;
				break;
			}
            else 
            {
				ErrorMessage();
			}
		}
						
		Debug.Log("Size AssetBundles: " + size + "MB");
	}

	private void CleaningCach()
	{
		if (test || CheckActualVersionBundle() == false)
		{
			Caching.ClearCache();
		}
	}

	private bool CheckActualVersionBundle()
	{
		int value = PlayerPrefs.GetInt("bundleversioncache", -1);
		if (value == BUNDLEVERSION)
			return true;

		return false;
	}

	private void SetValueVersionBundle()
	{
		PlayerPrefs.SetInt("bundleversioncache", BUNDLEVERSION);
	}
	
	private System.Collections.IEnumerator LoadingState() 
    {
		while(true)
        {
			if(www != null)
            {
				if(loadingProgress != null)
                {
					loadingProgress(www.progress);
				}
				CalcLoadingSpeed(www.progress);
				CalcLoadingTime(www.progress);
			}
			yield return null;
		}
	}
	
	private void LoadScene(string nameScene)
    {
		SceneManager.LoadScene(nameScene, LoadSceneMode.Single);
	}
	
	private void ErrorMessage()
    {
	}
	
	private System.Collections.IEnumerator TimerLoaded()
    {
		while (true)
        {
            // timeLoad counts only seconds in which the internet checker reports a connection.
            if(AssetBundlesInternetChecker.isConnection)
                timeLoad++;

			yield return new WaitForSeconds(1);
		}
	}
	
	private void CalcLoadingSpeed(float progress)
	{
		if(AssetBundlesInternetChecker.isConnection)
		{
			// Average speed is megabytes received so far over elapsed seconds; above 1 it is sent
			// in MB/s, otherwise scaled by 1000 to KB/s. Example: size 25, progress 0.4, timeLoad
			// 5.01 gives 10/5.01, about 2.0 MB/s; at progress 0.1 it rounds to 0.5, so 499 KB/s is
			// sent.
			if(System.Math.Round(size*progress/(countAllPackages*timeLoad), 1) > 1)
			{
				if(loadingSpeed != null)
				{
					loadingSpeed(System.Math.Round(size*progress/(countAllPackages*timeLoad),1) + " MB/s");
				}
			}
			else 
			{
				if(loadingSpeed != null)
				{
					loadingSpeed(System.Math.Round((1000*size*progress)/(countAllPackages*timeLoad), 1) + " KB/s");
				}
			}
		}
		else 
		{
			if(loadingSpeed != null)
            {
				loadingSpeed(System.Math.Round(0.0f, 1) + " KB/s");
			}
		}
	}
	
	private void CalcLoadingTime(float progress)
    {
		if(AssetBundlesInternetChecker.isConnection) 
		{
			// Remaining megabytes divided by the average speed give the seconds left. Example:
			// size 25, progress 0.4, timeLoad 5.01 leaves 15 MB at about 2.0 MB/s, about 7.5 s,
			// rounded to 8 and sent as 00:08.
			float sizeLoad = (1 - progress/countAllPackages) * size;
			int minutes = (int)System.Math.Round(sizeLoad/(size*progress/(countAllPackages*timeLoad)), 0)/60;
			int seconds = (int)System.Math.Round(sizeLoad/(size*progress/(countAllPackages*timeLoad)), 0)%60;
			
			if(minutes < 0)
				minutes = 0;

			if(seconds < 0)
				seconds = 0;

			if(loadingTime != null)
            {
				loadingTime(string.Format("{0:D2}:{1:D2}", minutes, seconds));
			}
		}
		else 
		{
			if(loadingTime != null)
            {
				loadingTime(string.Format("{0:D2}:{1:D2}", 59, 59));
			}
		}
	}
}
