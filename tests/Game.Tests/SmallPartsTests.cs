using System;
using AlraTec;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

/// <summary>J22 sound and J26 small parts.</summary>
public class SmallPartsTests : T2Test
{
	static float Param(AudioMixer mixer, string name)
	{
		float value;
		Assert.True(mixer.GetFloat(name, out value), name);
		return value;
	}

	[Fact]
	public void SoundPlaysNamedClipsSetsVolumesSwitchesMusicAndMutesForAdsAndFocus()
	{
		SoundManager sound = Build(Scenes.Sound);
		EngineHost.Frame();
		AudioMixer mixer = sound.masterAudioMixer;
		Assert.Equal("Snapshot - default", AudioHostState.CurrentSnapshot(mixer).name);

		sound.PlayShotSingleSFX("tap");
		sound.PlayShotSingleSFX("no such clip");
		Assert.Equal(1, AudioHostState.ClipsPlayed(sound.sourceSFX).Count);
		Assert.Equal("tap", LastClip(sound.sourceSFX));
		sound.PlayShotSingleSFX("raise", 0.5f);
		EngineHost.Step(0.3f);
		Assert.Equal("tap", LastClip(sound.sourceSFX));
		EngineHost.Step(0.3f);
		Assert.Equal("raise", LastClip(sound.sourceSFX));

		// Volume 1 is 0 dB, half is about -12 dB; mute is -80 dB and unmute restores the setting.
		Assert.Equal(0f, Param(mixer, "musicVol"), 1);
		sound.SetVolumeMusic(0.5f);
		Assert.Equal(0.5f, Singleton<GlobalOptions>.Instance.musicVolume);
		Assert.Equal(-12.05f, Param(mixer, "musicVol"), 0.05f);
		sound.SetMuteMusic(true);
		Assert.Equal(-80f, Param(mixer, "musicVol"));
		sound.SetMuteMusic(false);
		Assert.Equal(-12.05f, Param(mixer, "musicVol"), 0.05f);

		sound.MusicLevel2.ApplySnapshot();
		Assert.Equal("Level2", AudioHostState.CurrentSnapshot(mixer).name);
		Assert.Equal("Level2", sound.sourceMusic.clip.name);
		Assert.True(sound.sourceMusic.isPlaying);

		// Silent and paused while the ad shows, back once it closes.
		float duringAd = 1f, scaleDuringAd = 1f;
		Action watch = () =>
		{
			duringAd = Param(mixer, "masterVol");
			scaleDuringAd = Time.timeScale;
		};
		Ad.Interstitial.Impression += watch;
		try
		{
			CustomAdWrapper.ShowAd();
		}
		finally
		{
			Ad.Interstitial.Impression -= watch;
		}
		Assert.Equal(-80f, duringAd);
		Assert.Equal(0f, scaleDuringAd);
		Assert.Equal(0f, Param(mixer, "masterVol"));
		Assert.Equal(1f, Time.timeScale);

		EngineHost.SetApplicationFocus(false);
		Assert.Equal(-80f, Param(mixer, "masterVol"));
		EngineHost.SetApplicationFocus(true);
		Assert.Equal(0f, Param(mixer, "masterVol"));
	}

	[Fact]
	public void SmallPartsDoTheirWork()
	{
		// SingletonInits brings up the store, the launch statistic and the online chat at load.
		Build(() => new GameObject("SingletonInits").AddComponent<SingletonInits>());
		Assert.True(UnityEngine.Object.FindObjectOfType<MyIAPDemo>().IsInitialized());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<ApplicationStatistic>());
		Assert.Equal(1, ApplicationStatistic.Instance.SessionsCount);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<WWWChat>());
		Assert.DoesNotContain(EngineHost.Log, line => line.Contains("not init"));

		// Names: from the names file, random ones without spaces, capitalised, at most 15 long.
		Names names = Singleton<Names>.Instance;
		Assert.Equal("Amoeba", names.GetNameById(0));
		Assert.Equal("Wrong id Name", names.GetNameById(names.GetSizeNameList()));
		for (int i = 0; i < 20; i++)
		{
			string name = names.GetNameRandom();
			Assert.InRange(name.Length, 1, 15);
			Assert.DoesNotContain(" ", name);
			Assert.True(char.IsUpper(name[0]), name);
		}

		KillManager kills = Build(() => new GameObject("KillManager").AddComponent<KillManager>());
		kills.IncreaseKill("Ann", "Bob");
		kills.IncreaseKill("Ann", "Bob");
		kills.IncreaseKill("Bob", "Ann");
		Assert.Equal(2, kills.GetKillCount("Ann", "Bob"));
		Assert.Equal(1, kills.GetKillCount("Bob", "Ann"));
		Assert.Equal(0, kills.GetKillCount("Ann", "Cid"));

		CustomTime time = new CustomTime(125.4f);
		Assert.Equal("2:05", time.ToString());
		time.AddTime(-125f);
		Assert.True(time.isZero());

		Analytics.CustomEvent("EmojiClick", new System.Collections.Generic.Dictionary<string, string> { { "EmojiType", "Hi" } });
		Assert.Contains("AnalytiAll: CustomEvent: EmojiClick EmojiType=Hi", EngineHost.Log);

		// The build config is copied as the native side left it: nothing unlocked.
		DraviRa.PelraLia config = new DraviRa.PelraLia();
		Assert.False(config.unlock);
		Assert.Empty(config.language);
	}
}
