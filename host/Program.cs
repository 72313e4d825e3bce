using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: registers the scenes, loads the first (default "StartScene") and runs the engine
/// for the given game seconds (default 300). It plays only the user's part: the joystick steers
/// the player to the nearest plankton, the menu's play button is tapped once the menu is up, and
/// the revive panel's start button is tapped when it shows.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string first = args.Length > 0 ? args[0] : "StartScene";
		float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 300f;
		Scenes.RegisterAll();
		SceneManager.sceneLoaded += OnSceneLoaded;
		SceneManager.LoadScene(first);
		bool battleOpened = false;
		for (float t = 0f; t < seconds; t += EngineHost.FrameTime)
		{
			if (!battleOpened && SceneManager.GetActiveScene().name == "mainmenu" && !SceneManager.GetSceneByName("StartScene").isLoaded)
			{
				battleOpened = Tap("ButtonPlay");
			}
			Tap("buttonStart");
			Steer();
			EngineHost.Frame();
		}

		ProfileData profile = DataManager.Instance != null ? DataManager.Instance.Profile : null;
		if (profile != null)
		{
			Console.WriteLine("[host] profile: level " + profile.level + ", experience " + profile.experience + ", DNA " + profile.freeDNA + ", free points " + profile.freePoints);
		}
		Console.WriteLine("[host] reached " + SceneManager.GetActiveScene().name + " (stage " + StageController.currentStage + ") after " + seconds + " s");
		return 0;
	}

	/// <summary>Taps the active button of that name, if it takes taps.</summary>
	static bool Tap(string name)
	{
		GameObject go = GameObject.Find(name);
		Button button = go != null ? go.GetComponent<Button>() : null;
		if (button == null || !button.interactable)
		{
			return false;
		}
		button.onClick.Invoke();
		return true;
	}

	/// <summary>While the joystick shows, pushes the player toward the nearest plankton.</summary>
	static void Steer()
	{
		PlayerBacteria player = UnityEngine.Object.FindObjectOfType<PlayerBacteria>();
		if (GameObject.Find("joystick") == null || player == null || !player.isActive)
		{
			return;
		}
		Vector2 from = player.transform.position;
		Vector2 direction = Vector2.zero;
		float best = float.MaxValue;
		foreach (Plankton plankton in UnityEngine.Object.FindObjectsOfType<Plankton>())
		{
			Vector2 to = (Vector2)plankton.transform.position - from;
			if (plankton.IsActive && to.sqrMagnitude < best)
			{
				best = to.sqrMagnitude;
				direction = to.normalized;
			}
		}
		player.GetComponent<PlatformerCharacter2D>().Move(direction.x, direction.y);
	}

	static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		Debug.Log("[host] scene loaded: " + scene.name);
	}
}
