using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine with the start's scenes registered and PlayerPrefs in a
/// folder of the test's own.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string prefsFolder = Path.Combine(Path.GetTempPath(), "bacterio-tests-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		EngineHost.PrefsFolder = prefsFolder;
		EngineHost.Reset();
		EngineHost.HostMap.Clear();
		EngineServices.OpenedUrls.Clear();
		Scenes.RegisterAll();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		if (Directory.Exists(prefsFolder))
		{
			Directory.Delete(prefsFolder, true);
		}
	}

	/// <summary>Builds objects as a scene or prefab holds them: Awake/OnEnable run after build.</summary>
	protected static T Build<T>(Func<T> build)
	{
		T result = default(T);
		EngineHost.Build(() => result = build());
		return result;
	}

	/// <summary>A tap on the button, as a touch lands on it.</summary>
	protected static void Tap(Button button)
	{
		button.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
	}
}
