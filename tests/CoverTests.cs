// The Cover scene's jobs, played from the example's commands.
using UnityEngine;
using Xunit;

public class CoverTests
{
	/// <summary>
	/// Find skips inactive objects, so this throws for a hidden one.
	/// </summary>
	static float Y(string name) { return GameObject.Find(name).transform.position.y; }

	[Fact]
	public void StartCachesAdsAndPutsTheSavedVolumeOnBothSources()
	{
		string screen = null;
		string output = Play.Output(() => screen = Play.Cover(0.4f));
		Assert.Contains("Chartboost: interstitial cached", output);
		// Volumes print with two decimals, so 0.4 reads vol=0.40 on both the camera's and the
		// Cover object's AudioSource.
		Assert.Matches(@"obj Main Camera .* vol=0\.40", screen);
		Assert.Matches(@"obj Cover .* vol=0\.40", screen);

		// No volume saved yet: full volume.
		PlayerPrefs.values.Remove("Volume_SE");
		// Host.Start loads Cover afresh and runs one frame, so the scripts start with the saved
		// value removed.
		Host.Start();
		Assert.Matches(@"obj Main Camera .* vol=1\.00", Host.Screen());
	}

	[Fact]
	public void SliderSetsBothSourcesAndIsSavedWhenTheGameStarts()
	{
		Play.Cover(1);
		string screen = Play.Do("slider 0.3");
		Assert.Matches(@"obj Main Camera .* vol=0\.30", screen);
		Assert.Matches(@"obj Cover .* vol=0\.30", screen);
		// The slider alone saves nothing; the stored volume is still 1 until PressChallenge.
		Assert.Equal(1, PlayerPrefs.GetFloat("Volume_SE"));
		Play.Do("press PressChallenge");
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("Volume_SE"));
	}

	[Fact]
	public void SettingsPanelSlidesOpenAndShutAndSavesTheVolumeOnClosing()
	{
		Play.Cover(1);
		Play.Do("press PressSettings", "wait 1");
		Assert.InRange(Y("Settings"), 0.4f, 0.45f);
		// Slider is a child of Settings, so the two y values agree to three decimals.
		Assert.Equal(Y("Settings"), Y("Slider"), 3);
		Play.Do("slider 0.6");
		Assert.Equal(1, PlayerPrefs.GetFloat("Volume_SE"));
		Play.Do("press PressSettings", "wait 1");
		Assert.InRange(Y("Settings"), -0.35f, -0.3f);
		Assert.Equal(0.6f, PlayerPrefs.GetFloat("Volume_SE"));

		// Pressed again while it slides open, it slides back shut.
		Play.Do("press PressSettings", "wait 0.2", "press PressSettings", "wait 1");
		Assert.InRange(Y("Settings"), -0.35f, -0.3f);
	}

	[Fact]
	public void HowToPlayTurnsTheBoyShowsTheTutorialAndTurnsBack()
	{
		Play.Cover();
		// Three seconds after the press the boy faces 161 degrees; the tutorial is still shown at
		// 6.5 s and gone, with the boy back at 0, by 10 s.
		Assert.Matches(@"obj Boy_anim .* rot=\(0\.00, 161\.00, 0\.00\)", Play.Do("press PressHowToPlay", "wait 3"));
		Assert.NotNull(GameObject.Find("Tutorial"));
		Play.Do("wait 3.5");
		Assert.NotNull(GameObject.Find("Tutorial"));
		Assert.Matches(@"obj Boy_anim .* rot=\(0\.00, 0\.00, 0\.00\)", Play.Do("wait 3.5"));
		Assert.Null(GameObject.Find("Tutorial"));
	}

	[Fact]
	public void LeaderboardShowsUnderConstructionForTwoSecondsInBothScenes()
	{
		Play.Cover();
		// Shown at 1.9 s and gone at 2.1 s, the message lasts about two seconds.
		Assert.Contains("gui \"Under Construction\"", Play.Do("press PressLeaderBoard", "wait 1.9"));
		Assert.DoesNotContain("Under Construction", Play.Do("wait 0.2"));
		Play.Do("press PressChallenge", "wait 1");
		Assert.Contains("gui \"Under Construction\"", Play.Do("press PressLeaderBoard", "wait 1.9"));
		Assert.DoesNotContain("Under Construction", Play.Do("wait 0.2"));
	}

	[Fact]
	public void ChallengeLoadsMainGame()
	{
		Play.Cover();
		Assert.StartsWith("scene MainGame", Play.Do("press PressChallenge"));
	}

	[Fact]
	public void BackKeyClosesAnOpenAdElseQuits()
	{
		Play.MainGame();
		Play.Do("key DownArrow", "wait 1", "press PressBack");
		// The first Escape meets the interstitial still open from the first result, so the game
		// goes on; the second quits.
		Play.Do("key Escape");
		Assert.False(Engine.quit);
		Play.Do("key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void BirdsFlyAndTurnAtTheirBoundsWithTheirCries()
	{
		Play.Cover();
		Assert.Matches(@"obj Bird .*pos=\(1\d\.\d+, 8\.00, 30\.00\) rot=\(0\.00, 270\.00, 0\.00\)", Play.Do("wait 3"));
		// The Cover bird keeps the y of 8 and z of 30 it was built with while only x changes.
		Assert.Matches(@"obj Bird .*pos=\(-5\d\.\d+, 8\.00, 30\.00\) rot=\(0\.00, 90\.00, 0\.00\)", Play.Do("wait 11"));
		string screen = "";
		for (int i = 0; i < 100 && !screen.Contains("sound soundCraw"); i++) screen = Play.Do("wait 1");
		Assert.Contains("sound soundCraw", screen);

		Play.MainGame();
		// This Bird is built at the origin, so its y of 62 and z of 15 come from the MainGame
		// script.
		Assert.Matches(@"obj Bird .*pos=\(1\d\.\d+, 62\.00, 15\.00\) rot=\(0\.00, 270\.00, 0\.00\)", Play.Do("wait 4.6"));
		for (int i = 0; i < 100 && !screen.Contains("sound soundHawk"); i++) screen = Play.Do("wait 1");
		Assert.Contains("sound soundHawk", screen);
	}
}
