// The host's part of the game, in place of the engine's scene files and art: it registers the two
// scenes (the objects the scripts look up, the fields set in the inspector) and the resources, takes
// a player's commands and prints the screen. Textures are blank placeholders named by their file.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Host
{
	public static void Start()
	{
		// Invariant culture makes float.Parse and the F2 screen numbers use a dot for decimals on
		// any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Only the first call registers; later calls, as the tests make, reuse what Engine already
		// holds.
		if (Engine.scenes.Count == 0) Register();
		// Step sets Time.time to frame times 1/60, so resetting frame restarts the clock, and
		// clearing quit lets an ended game be played again.
		Engine.quit = false;
		Engine.frame = 0;
		Engine.Load("Cover");
		// One frame runs so each script's Start has been called before the first screen, which
		// then reads t=0.02.
		Engine.Step();
	}

	/// <summary>
	/// Each prefab joins Engine.objects when constructed and Engine.Register takes it out again, so
	/// prefabs neither run scripts nor print until instantiated.
	/// </summary>
	static void Register()
	{
		var tile = new GameObject("tile2");
		tile.AddComponent<Renderer>();
		tile.AddComponent<Collider>();
		tile.AddComponent<TileController>();
		Engine.Register("Prefabs/tile2", tile);
		foreach (var name in new[] { "Building1Set", "Building2Set", "Piramid_sqr", "Tower2" })
			Engine.Register("Prefabs/" + name, new GameObject(name));
		foreach (var name in new[] { "gray_texture", "skyblue_texture", "pink_texture", "goldcoin_texture" })
			Engine.Register("Textures/" + name, new Texture2D { name = name });
		Engine.scenes["Cover"] = BuildCover;
		Engine.scenes["MainGame"] = BuildMainGame;
	}

	/// <summary>
	/// The parent is set first, so x, y and z are world coordinates: Slider at y -0.35 under
	/// Settings at y -0.35 stores an offset of 0.
	/// </summary>
	static GameObject Make(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
	{
		var go = new GameObject(name);
		go.transform.parent = parent?.transform;
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	static void MakeCamera()
	{
		var camera = Make("Main Camera", 0, 1, -10);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
	}

	// Each clip is named after the script field that holds it.
	static void SetClips(MonoBehaviour script)
	{
		// GetFields without flags returns only public fields, so a private AudioClip field stays
		// null.
		foreach (var field in script.GetType().GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			field.SetValue(script, new AudioClip { name = field.Name });
	}

	static void BuildCover()
	{
		MakeCamera();
		var cover = Make("Cover").AddComponent<Cover>();
		cover.gameObject.AddComponent<AudioSource>();
		cover.bird = Make("Bird", 0, 8, 30);
		cover.bird.AddComponent<Animation>();
		cover.tutorial = Make("Tutorial", 0, 0, -5);
		// While hidden, the tutorial is not found by GameObject.Find, which skips inactive
		// objects.
		cover.tutorial.SetActive(false);
		SetClips(cover);
		var settings = Make("Settings", 0, -0.35f);
		var slider = Make("Slider", 0, -0.35f, 0, settings);
		slider.AddComponent<UISlider>().value = 1;
		slider.AddComponent<SliderController>();
		Make("Boy_anim", 0, -1, 2);
	}

	static void BuildMainGame()
	{
		MakeCamera();
		var game = Make("MainGame").AddComponent<MainGame>();
		game.gameObject.AddComponent<AudioSource>();
		game.boy = Make("Boy");
		game.boy.AddComponent<Animation>();
		game.boy.AddComponent<Rigidbody>();
		game.bird = Make("Bird");
		game.bird.AddComponent<Animation>();
		game.stageLabel = Make("Stage");
		game.stageLabel.AddComponent<UILabel>();
		game.stageLabel.SetActive(false);
		game.resultUI = Make("Result");
		// The result panel's children count as inactive while Result is, so their sprites and
		// label print only once a script activates it.
		Make("txt_title", 0, 0, 0, game.resultUI).AddComponent<UISprite>();
		Make("txt_yourScore", 0, 0, 0, game.resultUI).AddComponent<UISprite>();
		Make("btn_nextStage", 0, 0, 0, game.resultUI).AddComponent<UIButtonScale>();
		Make("yourScore", 0, 0, 0, game.resultUI).AddComponent<UILabel>();
		game.resultUI.SetActive(false);
		SetClips(game);
	}

	// One command of the player's, as the example's README lists them.
	public static void Do(string command)
	{
		var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "wait":
				// Seconds become frames at 60 a second, rounded: wait 0.2 runs 12 frames and wait
				// 2.8 runs 168; it stops early on quit and skips the extra frame below.
				for (int i = (int)Math.Round(float.Parse(arg) * 60); i > 0 && !Engine.quit; i--) Engine.Step();
				return;
			case "key":
				// The key is down for one frame and up in the next, the one run at the end; an
				// unknown key name throws.
				var key = Enum.Parse<KeyCode>(arg);
				Engine.keysDown.Add(key);
				Engine.Step();
				Engine.keysUp.Add(key);
				break;
			case "press":
				const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				// Only each object's first MonoBehaviour is searched, private methods included,
				// but SendMessage then calls the method on every script of the target.
				var target = Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.GetComponent<MonoBehaviour>()?.GetType().GetMethod(arg, any) != null);
				if (target == null) throw new ArgumentException("no object on the screen takes " + arg);
				target.SendMessage(arg);
				break;
			case "slider":
				// The first UISlider in Engine.objects is taken, active or not; First throws if
				// there is none.
				var slider = Engine.objects.Select(o => o.GetComponent<UISlider>()).First(s => s != null);
				slider.value = float.Parse(arg);
				slider.gameObject.SendMessage("OnValueChange");
				break;
			case "tilt":
				Input.acceleration = new Vector3(float.Parse(arg), 0, 0);
				break;
			default:
				throw new ArgumentException("unknown command: " + command);
		}
		// Every command except wait and a blank line ends with one frame.
		Engine.Step();
	}

	// Two decimals, no "-0.00"; angles wrap at 360, so 359.999 reads 0.00.
	static string Number(double value, double wrap = double.PositiveInfinity) { return (Math.Round(value, 2) % wrap + 0.0).ToString("F2"); }
	static string Triple(Vector3 v, double wrap = double.PositiveInfinity) { return "(" + Number(v.x, wrap) + ", " + Number(v.y, wrap) + ", " + Number(v.z, wrap) + ")"; }

	// What the player sees after the last frame, and the sounds played since the last screen.
	public static string Screen()
	{
		var screen = new StringBuilder($"scene {Engine.scene} t={Number(Time.time)}\n");
		// Engine clears labels before each frame's OnGUI, so only the last frame's texts show.
		foreach (var text in Engine.labels) screen.Append($"gui \"{text}\"\n");
		// Taken once, this list puts every label and sprite line before any obj line, each in
		// Engine.objects order.
		var shown = Engine.objects.Where(o => o.activeInHierarchy).ToList();
		foreach (var o in shown)
		{
			var label = o.GetComponent<UILabel>();
			if (label != null) screen.Append($"label {o.name} \"{label.text}\"\n");
			var sprite = o.GetComponent<UISprite>();
			if (sprite != null) screen.Append($"sprite {o.name} {sprite.spriteName}\n");
		}
		foreach (var o in shown)
		{
			screen.Append($"obj {o.name} tag={o.tag} pos={Triple(o.transform.position)} rot={Triple(o.transform.rotation.eulerAngles, 360)}");
			var texture = o.renderer?.material.mainTexture;
			if (texture != null) screen.Append(" tex=" + texture.name);
			if (o.animation?.playing != null) screen.Append(" anim=" + o.animation.playing);
			var source = o.GetComponent<AudioSource>();
			if (source != null) screen.Append(" vol=" + Number(source.volume));
			screen.Append('\n');
		}
		foreach (var sound in Engine.sounds) screen.Append("sound " + sound + "\n");
		Engine.sounds.Clear();
		return screen.ToString();
	}
}
