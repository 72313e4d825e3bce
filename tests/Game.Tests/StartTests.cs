using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>J1–J4: the start scene, the scene loaders, the asset bundles and the internet checks.</summary>
public class StartTests : GameTest
{
	static Scene SceneNamed(string name)
	{
		return SceneManager.GetSceneByName(name);
	}

	[Fact]
	public void J1_StartScene_LoadsMenuAdditively_CountsDownShowsAdAndUnloads()
	{
		int adsBefore = AlraTec.Ad.Interstitial.ShownCount;
		SceneManager.LoadScene("StartScene");
		EngineHost.Frame();
		LoadBarView bar = UnityEngine.Object.FindObjectOfType<LoadBarView>();
		Text timer = GameObject.Find("timerLabel").GetComponent<Text>();
		// The config's onParseEnd sets the bar's target to 0.8.
		Assert.Equal(0.8f, bar.TargetValue, 3);

		EngineHost.Step(1.5f);
		Assert.True(bar.loadSlider.value >= 0.75f);
		Assert.True(SceneNamed("mainmenu").isLoaded);
		Assert.True(SceneNamed("StartScene").isLoaded);
		Assert.Equal("Ad in 10 s. Remove ads?", timer.text);

		// Each 1.2 s the bar gains 0.02 and the countdown one second.
		EngineHost.Step(3f);
		Assert.Equal("Ad in 7 s. Remove ads?", timer.text);
		Assert.Equal(0.86f, bar.TargetValue, 3);
		Assert.Equal(adsBefore, AlraTec.Ad.Interstitial.ShownCount);

		EngineHost.Step(12f);
		Assert.Equal(adsBefore + 1, AlraTec.Ad.Interstitial.ShownCount);
		Assert.False(SceneNamed("StartScene").isLoaded);
		Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void J1_StartScene_WithNoAdsBought_FillsTheBarAndUnloadsWithoutAnAd()
	{
		PlayerPrefsX.SetBool(SettingStruct.noAdsIsDisabledblabla, true);
		int adsBefore = AlraTec.Ad.Interstitial.ShownCount;
		SceneManager.LoadScene("StartScene");
		EngineHost.Frame();
		LoadBarView bar = UnityEngine.Object.FindObjectOfType<LoadBarView>();
		Text timer = GameObject.Find("timerLabel").GetComponent<Text>();
		EngineHost.Step(4f);
		Assert.Equal(1f, bar.TargetValue);
		Assert.Equal(string.Empty, timer.text ?? string.Empty);
		Assert.False(SceneNamed("StartScene").isLoaded);
		Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
		Assert.Equal(adsBefore, AlraTec.Ad.Interstitial.ShownCount);
	}

	[Fact]
	public void J2_Loader_AndLevelNamesSaver_MoveTheOldPrefIntoTheProfile_AndLoadTheLastLevelOnFirstRun()
	{
		PlayerPrefs.SetString("lastlevelname", "stage2");
		Build(() => new GameObject("Loader").AddComponent<Loader>().sceneName = "mainmenu");
		EngineHost.Frame();
		Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);

		// The menu's LevelNamesSaver moves the old pref into the saved profile, once.
		EngineHost.Frame();
		Assert.False(PlayerPrefs.HasKey("lastlevelname"));
		Assert.Equal("stage2", DataManager.Instance.Profile.LastLevelName);
		Assert.Contains("\"LastLevelName\":\"stage2\"", PlayerPrefs.GetString("profile_1"));
		Assert.Equal(2, LevelNamesSaver.GetStageNumber());

		// On the first run a saver flagged needLoadFirstScene loads the last level after 3 s.
		Build(() => new GameObject("FirstRun").AddComponent<LevelNamesSaver>().needLoadFirstScene = true);
		EngineHost.Step(2.9f);
		Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
		EngineHost.Step(0.2f);
		Assert.Equal("stage2", SceneManager.GetActiveScene().name);

		// A stage scene records itself as the last level.
		Build(() => new GameObject("Loader").AddComponent<Loader>().sceneName = "stage3");
		EngineHost.Step(0.1f);
		Assert.Equal("stage3", DataManager.Instance.Profile.LastLevelName);
		Assert.Equal(3, LevelNamesSaver.GetStageNumber());
	}

	[Fact]
	public void StarteNextScene_NextLevelDelay_RestartsTheDelay()
	{
		StarteNextScene next = Build(() => new GameObject("Next").AddComponent<StarteNextScene>());
		next.nameLoadScene = "mainmenu";
		next.NextLevelDelay();
		EngineHost.Step(4f);
		next.NextLevelDelay();
		EngineHost.Step(5f);
		Assert.Equal(string.Empty, SceneManager.GetActiveScene().name);
		EngineHost.Step(1.5f);
		Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void SceneInappManager_AfterAPurchase_ShowsAnAdUnlessAdsAreOff_ThenLoadsTheLastLevel()
	{
		int ads = AlraTec.Ad.Interstitial.ShownCount;
		BuildInappScene();
		StoreStandIn.PayNextPurchase();
		Singleton<MyIAPDemo>.Instance.BuyProductID(SettingStruct.InAppIDPack1);
		Assert.Equal(ads + 1, AlraTec.Ad.Interstitial.ShownCount);
		EngineHost.Frame();
		Assert.Equal("stage1", SceneManager.GetActiveScene().name);

		// Pack 5 turns ads off before the handler runs: no ad.
		BuildInappScene();
		StoreStandIn.PayNextPurchase();
		Singleton<MyIAPDemo>.Instance.BuyProductID(SettingStruct.InAppIDPack5);
		EngineHost.Frame();
		Assert.Equal(ads + 1, AlraTec.Ad.Interstitial.ShownCount);
		Assert.Equal("stage1", SceneManager.GetActiveScene().name);
		Assert.Null(UnityEngine.Object.FindObjectOfType<SceneInappManager>());
	}

	static void BuildInappScene()
	{
		Build(() =>
		{
			new GameObject("DataManager").AddComponent<DataManager>();
			GameObject go = new GameObject("SceneInappManager");
			go.AddComponent<SceneInappManager>().mainScene = go.AddComponent<LevelNamesSaver>();
			return go;
		});
		EngineHost.Frame();
	}

	[Fact]
	public void J3_AssetBundles_ReadSize_DownloadAndCache_ThenLoadTheFirstOrNextRunScene()
	{
		string url = Path.Combine(prefsFolder, "server") + "/";
		string folder = url + "AssetBundles/" + Utility.GetPlatformName() + "/";
		Directory.CreateDirectory(folder);
		File.WriteAllText(folder + "size.txt", "12500000");
		File.WriteAllBytes(folder + "package", new byte[] { 1, 2, 3 });
		EngineHost.RegisterScene("bundle-first", () => { });
		EngineHost.RegisterScene("bundle-next", () => { });
		List<string> reports = new List<string>();
		AssetBundlesLoadManager.LoadingProgress progress = p => reports.Add("progress " + p);
		AssetBundlesLoadManager.LoadingSpeed speed = v => reports.Add(v);
		AssetBundlesLoadManager.LoadingTime time = t => reports.Add(t);
		AssetBundlesLoadManager.loadingProgress += progress;
		AssetBundlesLoadManager.loadingSpeed += speed;
		AssetBundlesLoadManager.loadingTime += time;
		try
		{
			using (LocalPage page = new LocalPage("ok"))
			{
				RunBundles(url, 1, page.Url);
				Assert.Equal("bundle-first", SceneManager.GetActiveScene().name);
				// 12 MB (whole megabytes of size.txt) done in the first 0.01 s; nothing left.
				Assert.Equal(new[] { "progress 1", "1200 MB/s", "00:00" }, reports.GetRange(0, 3));
			}

			// The next run takes the package from the cache, even when the server lost it.
			File.Delete(folder + "package");
			reports.Clear();
			EngineHost.Reset();
			AssetBundlesInternetChecker.isConnection = false;
			RunBundles(url, 1, null);
			Assert.Equal("bundle-next", SceneManager.GetActiveScene().name);
			Assert.Empty(reports);

			// A new BUNDLEVERSION clears the cache: the package is fetched again, as on a first run.
			EngineHost.Reset();
			RunBundles(url, 2, null);
			Assert.Equal(string.Empty, SceneManager.GetActiveScene().name);
			File.WriteAllBytes(folder + "package", new byte[] { 1, 2, 3 });
			EngineHost.Step(0.2f);
			Assert.Equal("bundle-first", SceneManager.GetActiveScene().name);
			// Offline, the speed reads 0 and the time left 59:59.
			Assert.Equal(new[] { "progress 1", "0 KB/s", "59:59" }, reports.GetRange(reports.Count - 3, 3));

			// Online, however often the download is retried, one timer counts: 12 MB in 3 s.
			EngineHost.Reset();
			File.Delete(folder + "package");
			AssetBundlesInternetChecker.isConnection = true;
			RunBundles(url, 3, null);
			EngineHost.Step(2f);
			File.WriteAllBytes(folder + "package", new byte[] { 1, 2, 3 });
			EngineHost.Step(0.2f);
			Assert.Equal(new[] { "progress 1", "4 MB/s", "00:00" }, reports.GetRange(reports.Count - 3, 3));
		}
		finally
		{
			AssetBundlesLoadManager.loadingProgress -= progress;
			AssetBundlesLoadManager.loadingSpeed -= speed;
			AssetBundlesLoadManager.loadingTime -= time;
			AssetBundlesInternetChecker.isConnection = false;
		}
	}

	static void RunBundles(string url, int version, string checkServer)
	{
		Build(() =>
		{
			GameObject go = new GameObject("AssetBundles");
			if (checkServer != null)
			{
				go.AddComponent<AssetBundlesInternetChecker>().Server = checkServer;
			}
			AssetBundlesLoadManager loader = go.AddComponent<AssetBundlesLoadManager>();
			loader.url = url;
			loader.BUNDLEVERSION = version;
			loader.nameSceneFirstLoad = "bundle-first";
			loader.nameSceneNextLoad = "bundle-next";
			return loader;
		});
		EngineHost.Step(0.2f);
	}

	[Fact]
	public void AssetBundlesInternetChecker_WithoutCooldownEvents_RaisesOnlyChanges()
	{
		List<bool> events = new List<bool>();
		AssetBundlesInternetChecker.InternetReachability listener = events.Add;
		AssetBundlesInternetChecker.intReach += listener;
		try
		{
			LocalPage page = new LocalPage("ok");
			Build(() =>
			{
				AssetBundlesInternetChecker checker = new GameObject("Checker").AddComponent<AssetBundlesInternetChecker>();
				checker.Server = page.Url;
				checker.sendEventsCooldown = false;
				return checker;
			});
			EngineHost.Step(11f);
			Assert.True(AssetBundlesInternetChecker.isConnection);
			Assert.Equal(new[] { true }, events);
			page.Dispose();
			EngineHost.Step(5f);
			Assert.False(AssetBundlesInternetChecker.isConnection);
			Assert.Equal(new[] { true, false }, events);
		}
		finally
		{
			AssetBundlesInternetChecker.intReach -= listener;
			AssetBundlesInternetChecker.isConnection = false;
		}
	}

	[Fact]
	public void J4_InternetCheck_AndInternetConnection_ReadTheLocalPage()
	{
		using (LocalPage page = new LocalPage("<html itemtype=\"http://schema.org/WebPage\"></html>"))
		{
			EngineHost.HostMap["connection-check.example"] = page.Url;
			EngineHost.HostMap["www.google.com"] = page.Url;
			Text label = BuildInternetChecks();
			Assert.Equal("result: True", label.text);
			Assert.True(InternetConnection.Instance.internetStatus());
			Assert.Contains("/admin/files/check_connection.html", page.Paths);

			page.Dispose();
			EngineHost.Step(6.5f);
			Assert.Equal("result: False", label.text);
			Assert.False(InternetCheck.internetOn);
			Assert.False(InternetConnection.Instance.internetStatus());
		}
		// Turned off and on again, InternetConnection checks once more.
		using (LocalPage page = new LocalPage("<html itemtype=\"http://schema.org/WebPage\"></html>"))
		{
			EngineHost.HostMap["www.google.com"] = page.Url;
			InternetConnection connection = InternetConnection.Instance;
			connection.gameObject.SetActive(false);
			connection.gameObject.SetActive(true);
			EngineHost.Step(0.5f);
			Assert.True(connection.internetStatus());
		}
		InternetCheck._internetOn = false;
	}

	[Fact]
	public void InternetChecks_AnyBytesCountForInternetCheck_OnlyTheMarkersForInternetConnection()
	{
		// An error page with a body for InternetCheck; a plain page without the markers for InternetConnection.
		using (LocalPage check = new LocalPage("not found", 404))
		using (LocalPage plain = new LocalPage("hello"))
		{
			EngineHost.HostMap["connection-check.example"] = check.Url;
			EngineHost.HostMap["www.google.com"] = plain.Url;
			try
			{
				Text label = BuildInternetChecks();
				Assert.Equal("result: True", label.text);
				Assert.Single(plain.Paths);
				Assert.False(InternetConnection.Instance.internetStatus());

				// With no network at all, InternetCheck does not even ask.
				EngineServices.InternetReachability = NetworkReachability.NotReachable;
				int asked = check.Paths.Count;
				EngineHost.Step(2f);
				Assert.Equal("result: False", label.text);
				Assert.Equal(asked, check.Paths.Count);
			}
			finally
			{
				EngineServices.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				InternetCheck._internetOn = false;
			}
		}
	}

	static Text BuildInternetChecks()
	{
		Text label = Build(() =>
		{
			new GameObject("InternetConnection").AddComponent<InternetConnection>();
			GameObject go = new GameObject("InternetCheck");
			go.AddComponent<InternetCheck>().label = go.AddComponent<Text>();
			return go.GetComponent<Text>();
		});
		EngineHost.Step(0.5f);
		return label;
	}

	/// <summary>A page served on 127.0.0.1 with a fixed body and status, recording the paths asked.</summary>
	sealed class LocalPage : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		public readonly List<string> Paths = new List<string>();
		public readonly string Url;

		public LocalPage(string body, int status = 200)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			listener.Prefixes.Add(Url);
			listener.Start();
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			new Thread(() =>
			{
				try
				{
					while (true)
					{
						HttpListenerContext context = listener.GetContext();
						lock (Paths)
						{
							Paths.Add(context.Request.Url.AbsolutePath);
						}
						context.Response.StatusCode = status;
						context.Response.OutputStream.Write(bytes, 0, bytes.Length);
						context.Response.Close();
					}
				}
				catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
				{
				}
			}) { IsBackground = true }.Start();
		}

		public void Dispose()
		{
			listener.Close();
		}
	}
}
