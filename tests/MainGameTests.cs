// The MainGame scene's jobs, played from the example's commands as a player does.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainGameTests
{
	/// <summary>
	/// The coin is found by its texture's name, among every object, active or not.
	/// </summary>
	static GameObject Gold() { return Engine.objects.FirstOrDefault(o => o.renderer?.material.mainTexture?.name == "goldcoin_texture"); }

	[Fact]
	public void StageOpensWithItsLabelBuildingsFirstTileWalkClockAndFlickeringNeighbours()
	{
		// Static fields survive Engine.Load, so the stage is reset before the scene is built.
		MainGame.stage = 0;
		Play.Cover();
		string screen = Play.Do("press PressChallenge", "wait 0.5");
		Assert.Contains("label Stage \"Stage 1\"", screen);
		Assert.Contains("obj Building2Set(Clone) tag=BUILDING_1", screen);
		Assert.Contains("obj Building1Set(Clone) tag=BUILDING_2", screen);
		screen = Play.Do("wait 2.8");
		Assert.DoesNotContain("label Stage", screen);
		Assert.Contains("sound soundWalk", screen);
		// The boy stands where TILE_0_2 stands, at z 10.50.
		Assert.Matches(@"obj Boy .*pos=\(0\.00, 59\.95, 10\.50\)", screen);
		Assert.Contains("tag=TILE_0_2 pos=(0.00, 59.95, 10.50)", screen);
		Assert.Contains("gui \"Gold 0\"", screen);
		// The stage opens with between 15 and 16 seconds left, and the clock falls while the
		// neighbouring tiles flicker blue and pink.
		float clock = Play.Clock();
		Assert.InRange(clock, 15, 16);
		foreach (var tag in new[] { "TILE_0_1", "TILE_1_2", "TILE_0_3" })
		{
			Play.Turn(tag, Play.Blue);
			Play.Turn(tag, Play.Pink);
		}
		Assert.True(Play.Clock() < clock);
	}

	[Fact]
	public void StepsByKeyOrButtonOntoBlueTilesAndTheTileLeftBehindGoes()
	{
		Play.MainGame();
		Play.Step("key UpArrow", "TILE_1_2");
		Play.Step("press PressNorthBtn", "TILE_2_2");
		// Two steps moved the boy from z 10.50 to 12.50, one unit a row, at the same height.
		Assert.Matches(@"obj Boy .*pos=\(0\.00, 59\.95, 12\.50\) rot=\(0\.00, 0\.00, 0\.00\) anim=Idle", Play.Do("wait 0.6"));
		Assert.Null(Play.Tile("TILE_0_2"));
		Assert.False(Play.Over);
	}

	[Fact]
	public void FallsOnAPinkTileOffTheSideOrBackOntoAGoneTile()
	{
		Play.MainGame();
		// Turning the tile ahead pink makes the next step a fall that ends the stage.
		Play.Turn("TILE_1_2", Play.Pink);
		string screen = Play.Do("key UpArrow", "wait 1");
		Assert.Contains("sprite txt_title txt_sorry", screen);
		Assert.Contains("sprite txt_yourScore txt_youfailed", screen);
		Assert.Contains("sound soundOhNo", screen);

		Play.MainGame();
		Play.Step("key LeftArrow", "TILE_0_1");
		Play.Step("key LeftArrow", "TILE_0_0");
		// From TILE_0_0 a third step left goes off the side of the grid.
		screen = Play.Do("wait 0.6", "key LeftArrow", "wait 1");
		Assert.Contains("sprite txt_title txt_sorry", screen);
		Assert.Contains("sound soundFall", screen);

		Play.MainGame();
		Assert.Contains("sprite txt_title txt_sorry", Play.Do("key DownArrow", "wait 1"));
	}

	[Fact]
	public void AFallWithSixCoinsRaisesARescueTileForSixCoinsAndGivesTimeBack()
	{
		Play.MainGame(coins: 6);
		Play.Turn("TILE_1_2", Play.Pink);
		float clock = Play.Clock();
		// Six coins buy the rescue: the coin count drops to 0 and the boy stands at y 60.00 on the
		// raised tile rather than 59.95.
		string screen = Play.Do("key UpArrow", "wait 3");
		Assert.False(Play.Over);
		Assert.Contains("sound soundOops", screen);
		Assert.Contains("sound soundBackOn", screen);
		Assert.Contains("gui \"Gold 0\"", screen);
		Assert.Matches(@"obj Boy .*pos=\(0\.00, 60\.00, 11\.50\)", screen);
		// Three seconds pass but 1.4 come back, with 0.05 s of slack for frame rounding: from
		// 15.50 the clock must read 13.85 to 13.90.
		Assert.InRange(Play.Clock(), clock - 3.05f + 1.4f, clock - 3f + 1.4f);
	}

	[Fact]
	public void GoldCoinsAppearEverySixSecondsAndArePickedUp()
	{
		Play.MainGame();
		Assert.NotNull(Gold());
		// The first coin is gone by 3.3 s, the next is still absent at 5.7 s and present at 6.1 s.
		Play.Do("wait 3.3");
		Assert.Null(Gold());
		Play.Do("wait 2.4");
		Assert.Null(Gold());
		Play.Do("wait 0.4");
		var coin = Gold();
		Assert.NotNull(coin);
		// The boy is set down on the coin, as a walk there would.
		GameObject.Find("Boy").transform.position = coin.transform.position;
		string screen = Play.Do("wait 0.5");
		Assert.Contains("gui \"Gold 1\"", screen);
		Assert.Contains("sound soundGold", screen);
	}

	[Fact]
	public void ClockRunningOutShowsTimesUp()
	{
		Play.MainGame();
		// At 15.5 s the stage still runs; by 16.5 s the clock has run out.
		Play.Do("wait 15.5");
		Assert.False(Play.Over);
		string screen = Play.Do("wait 1");
		Assert.Contains("sprite txt_title txt_timesup", screen);
		Assert.Contains("sprite txt_yourScore txt_youfailed", screen);
	}

	[Fact]
	public void PassingTheLastRowWins()
	{
		string screen = Play.Win(0, 8);
		Assert.Contains("sprite txt_title txt_goodjob", screen);
		Assert.Contains("sprite txt_yourScore txt_youPassed", screen);
		Assert.Contains("label yourScore \"Stage 1\"", screen);
		Assert.Contains("sound soundGameDone", screen);
	}

	[Fact]
	public void NextStageReplayAndBackWithTheCoinsSaved()
	{
		Play.Win(0, 8);
		// Steps once the stage is won change nothing.
		Play.Do("press PressWestBtn", "press PressWestBtn", "press PressWestBtn");
		Assert.Contains("label Stage \"Stage 2\"", Play.Do("press PressNextStage", "wait 0.5"));
		Assert.False(Play.Over);
		// A step down at the start of stage 2 fails, and PressReplay then reopens the same stage.
		Play.Do("wait 2.8", "key DownArrow", "wait 1");
		Assert.True(Play.Over);
		Assert.Contains("label Stage \"Stage 2\"", Play.Do("press PressReplay", "wait 0.5"));
		Assert.False(Play.Over);

		// After a win of the last stage in the tables, the next stage is that stage again.
		Play.Win(0, 8);
		// Stage 0 shows Stage 1, so Stage 19 means the next stage stayed at 18.
		MainGame.stage = 18;
		Assert.Contains("label Stage \"Stage 19\"", Play.Do("press PressNextStage", "wait 0.5"));

		Play.MainGame(coins: 4);
		// Zeroing the saved coins first shows that PressBack itself writes the 4 held.
		PlayerPrefs.SetInt("GOLDCOIN", 0);
		Assert.StartsWith("scene Cover", Play.Do("press PressBack"));
		Assert.Equal(4, PlayerPrefs.GetInt("GOLDCOIN"));
	}

	[Fact]
	public void BonusStageBuildsTheWholeGridAndRowsVanishUnderTheBoy()
	{
		string screen = Play.MainGame(stage: 2);
		Assert.Contains("obj Piramid_sqr(Clone) tag=BUILDING_1", screen);
		// Every object tagged TILE_ counts, active or not.
		Assert.Equal(45, Engine.objects.Count(o => o.tag.StartsWith("TILE_")));
		Assert.NotNull(Gold());
		Play.Do("wait 1.8");
		Assert.NotNull(Play.Tile("TILE_0_0"));
		// Row 0 is still there at 1.8 s and gone at 2.1 s, with row 1 left, and the boy falls with
		// it.
		screen = Play.Do("wait 0.3");
		Assert.Null(Play.Tile("TILE_0_0"));
		Assert.NotNull(Play.Tile("TILE_1_0"));
		Assert.Contains("sprite txt_title txt_sorry", screen);
		Assert.Contains("sound soundFall", screen);
	}

	[Fact]
	public void AnInterstitialShowsOnTheFirstFourthAndSeventhResult()
	{
		string output = Play.Output(() =>
		{
			Play.MainGame();
			for (int result = 1; result <= 4; result++)
			{
				Play.Do("key DownArrow", "wait 1");
				// Markers between results show after which results an interstitial was shown.
				Console.WriteLine("result " + result);
				// The wait of 3.3 s lets the replayed stage open before the next step down.
				Play.Do("press PressReplay", "wait 3.3");
			}
		});
		Assert.Equal(
			"Chartboost: interstitial cached,Chartboost: interstitial shown,result 1,result 2,result 3,Chartboost: interstitial shown,result 4",
			string.Join(",", output.Split('\n', StringSplitOptions.RemoveEmptyEntries)));
	}

	[Fact]
	public void TiltPansTheCameraUpToItsBound()
	{
		Play.MainGame();
		var camera = GameObject.Find("Main Camera").transform;
		Play.Do("tilt 0.5", "wait 2");
		Assert.InRange(camera.position.x, -0.09f, -0.07f);
		Play.Do("tilt -0.5", "wait 10");
		Assert.InRange(camera.position.x, 0.3f, 0.31f);
		// Input.acceleration is static, so the tilt is reset for the tests that follow.
		Play.Do("tilt 0");
	}
}
