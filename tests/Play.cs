// Plays the game as a player does, through the example's commands, and reads what the player sees.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	public const string Blue = "skyblue_texture", Pink = "pink_texture";

	public static string Cover(float volume = 0)
	{
		PlayerPrefs.SetFloat("Volume_SE", volume);
		Host.Start();
		return Host.Screen();
	}

	// Challenge from the Cover, up to the end of the stage's opening.
	public static string MainGame(int stage = 0, int coins = 0)
	{
		global::MainGame.stage = stage;
		PlayerPrefs.SetInt("GOLDCOIN", coins);
		Cover();
		return Do("press PressChallenge", "wait 3.3");
	}

	public static string Do(params string[] commands)
	{
		foreach (var command in commands) Host.Do(command);
		return Host.Screen();
	}

	public static string Output(Action play)
	{
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try { play(); } finally { Console.SetOut(console); }
		return output.ToString();
	}

	// The newest tile of that tag: a neighbour can rise where a coin tile stands.
	public static GameObject Tile(string tag) { return Engine.objects.LastOrDefault(o => o.tag == tag); }
	public static string Tex(string tag) { return Tile(tag)?.renderer.material.mainTexture?.name; }

	// The result panel is open: the stage is over.
	public static bool Over { get { return GameObject.Find("Result") != null; } }

	public static void Until(Func<bool> done)
	{
		for (int i = 0; i < 1200 && !done() && !Over; i++) Engine.Step();
	}

	// Waits for the tile to turn to that colour, as a player watches it flicker (a neighbour that
	// has just risen has no colour yet).
	public static void Turn(string tag, string texture)
	{
		string other = texture == Blue ? Pink : Blue;
		Until(() => Tile(tag) != null && (Tex(tag) == null || Tex(tag) == other));
		Until(() => Tex(tag) == texture);
	}

	// Steps onto the tile once it turns blue.
	public static void Step(string command, string tag)
	{
		Turn(tag, Blue);
		if (!Over) Host.Do(command);
	}

	// Walks north from the first tile of a new game up to the row; a player who runs out of time
	// on the way starts again.
	public static void Reach(int stage, int row)
	{
		for (int i = 0; i < 5 && (i == 0 || Over); i++)
		{
			MainGame(stage);
			for (int r = 1; r <= row; r++) Step("key UpArrow", "TILE_" + r + "_2");
			Do("wait 0.6");
		}
	}

	public static string Win(int stage, int rows)
	{
		string screen = "";
		for (int i = 0; i < 5 && !screen.Contains("txt_youPassed"); i++)
		{
			Reach(stage, rows - 1);
			if (!Over) screen = Do("key UpArrow", "wait 0.5");
		}
		return screen;
	}

	public static float Clock() { return float.Parse(Engine.labels[0]); }
}
