// Stand-in for the Unity engine, not the engine itself: the frame loop that the engine runs, which
// the host (example/) calls. Each frame, at a fixed 1/60 s: Start for scripts not yet started,
// contacts, Update, coroutines, OnGUI, then destroyed objects leave and a pending scene is loaded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		public static readonly List<string> labels = new List<string>();
		public static readonly List<string> sounds = new List<string>();
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		public static string scene;
		public static bool quit;

		internal static string pending;
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly HashSet<(GameObject, GameObject)> contacts = new HashSet<(GameObject, GameObject)>();
		public static int frame;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float resumeAt;
			public int frame;
		}

		// A resource lies outside every scene.
		public static void Register(string path, Object asset)
		{
			resources[path] = asset;
			if (asset is GameObject go) objects.Remove(go);
		}

		// The old scene is destroyed with its coroutines; static fields keep their values.
		public static void Load(string name)
		{
			foreach (var go in objects) Kill(go);
			objects.Clear();
			routines.Clear();
			contacts.Clear();
			doomed.Clear();
			pending = null;
			scene = name;
			scenes[name]();
		}

		public static void Step()
		{
			frame++;
			Time.time = frame * Time.deltaTime;
			foreach (var script in Scripts().Where(s => !s.started))
			{
				script.started = true;
				Call(script, "Start");
			}
			Touch();
			foreach (var script in Scripts().Where(s => s.started)) Call(script, "Update");
			foreach (var routine in routines.ToList())
				if (routine.frame < frame && Time.time + 1e-4f >= routine.resumeAt) Resume(routine);
			labels.Clear();
			foreach (var script in Scripts()) Call(script, "OnGUI");
			foreach (var go in doomed)
			{
				Kill(go);
				objects.Remove(go);
			}
			doomed.Clear();
			keysDown.Clear();
			keysUp.Clear();
			if (pending != null) Load(pending);
		}

		static List<MonoBehaviour> Scripts()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		static void Kill(GameObject go)
		{
			go.destroyed = true;
			foreach (var c in go.components) c.destroyed = true;
		}

		internal static void Send(GameObject go, string method, params object[] args)
		{
			foreach (var script in go.components.OfType<MonoBehaviour>().ToList()) Call(script, method, args);
		}

		// Messages are found by name, private ones too; what a script throws is printed and the game goes on.
		static void Call(MonoBehaviour script, string method, params object[] args)
		{
			var m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try
			{
				m.Invoke(script, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Resume(new Routine { owner = owner, body = body });
		}

		// Runs to the next yield: 0 or null resumes next frame, WaitForSeconds s seconds on.
		static void Resume(Routine routine)
		{
			routines.Remove(routine);
			if (routine.owner == null) return;
			try
			{
				if (!routine.body.MoveNext()) return;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				return;
			}
			routine.resumeAt = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
			routine.frame = frame;
			routines.Add(routine);
		}

		// The only physics the scripts need: a rigidbody that comes to stand on a collider's 1 x 1
		// footprint, up to half a unit above it, raises OnCollisionEnter once on the collider's scripts.
		static void Touch()
		{
			var active = objects.Where(o => o.activeInHierarchy).ToList();
			foreach (var body in active.Where(o => o.GetComponent<Rigidbody>() != null))
				foreach (var ground in active.Where(o => o != body && o.collider != null && !o.collider.isTrigger))
				{
					Vector3 b = body.transform.position, g = ground.transform.position;
					bool over = Math.Abs(b.x - g.x) <= 0.5f && Math.Abs(b.z - g.z) <= 0.5f;
					// A rising collider carries what stands on it.
					if (over && b.y < g.y && contacts.Contains((body, ground))) body.transform.position = b = new Vector3(b.x, g.y, b.z);
					float height = b.y - g.y;
					bool standing = over && height >= 0 && height <= 0.5f;
					if (!standing) contacts.Remove((body, ground));
					else if (contacts.Add((body, ground))) Send(ground, "OnCollisionEnter", new Collision());
				}
		}
	}
}
