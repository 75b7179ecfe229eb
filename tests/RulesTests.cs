// The rules and branches that the jobs rest on: result titles, rescue, bonus stages, next stage.
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
	[Theory]
	[InlineData(3, 9, "txt_nicelydone")]
	[InlineData(6, 10, "text_super")]
	[InlineData(9, 12, "txt_terrific")]
	[InlineData(12, 13, "text_awesome")]
	[InlineData(15, 15, "txt_unbelievable")]
	public void WinTitleFollowsTheStage(int stage, int rows, string title)
	{
		// Win retries up to five times, so a stage that never passes leaves the title missing and
		// fails the test.
		Assert.Contains("sprite txt_title " + title, Play.Win(stage, rows));
	}

	[Theory]
	[InlineData(0, 7, "txt_close")]
	[InlineData(0, 6, "txt_timesup")]
	[InlineData(6, 8, "txt_close")]
	public void TimeOutNearTheLastRowIsClose(int stage, int row, string title)
	{
		Play.Reach(stage, row);
		// Twenty seconds lets the clock run out where Reach left the player; at stage 0, row 7
		// reads as close and row 6 does not.
		Assert.Contains("sprite txt_title " + title, Play.Do("wait 20"));
	}

	[Fact]
	public void AFallWithFiveCoinsIsNoRescue()
	{
		Play.MainGame(coins: 5);
		// Waiting for pink makes the next step a fall.
		Play.Turn("TILE_1_2", Play.Pink);
		string screen = Play.Do("key UpArrow", "wait 1");
		Assert.Contains("sprite txt_title txt_sorry", screen);
		// Replaying still shows five coins, so the fall spent none.
		Assert.Contains("gui \"Gold 5\"", Play.Do("press PressReplay", "wait 3.3"));
	}

	[Theory]
	[InlineData(3, 5)]
	[InlineData(5, 60)]
	public void EveryThirdStageIsABonusStage(int stage, int tiles)
	{
		Play.MainGame(stage);
		// Stage 3 lays 5 tiles and stage 5 lays 60.
		Assert.Equal(tiles, Engine.objects.Count(o => o.tag.StartsWith("TILE_")));
	}

	[Fact]
	public void NextStageDoesNothingWithoutAWin()
	{
		Play.MainGame();
		// Stepping south off the first tile ends the stage before Next Stage is pressed.
		Play.Do("key DownArrow", "wait 1", "press PressNextStage", "wait 1");
		Assert.True(Play.Over);
		Assert.Equal(0, MainGame.stage);
	}
}
