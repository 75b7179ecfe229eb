// Stand-in for the Unity engine, not the engine itself: the scene objects and components, with only
// the members that the game's scripts call. The frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		internal virtual Object Copy() { return (Object)MemberwiseClone(); }

		public static Object Instantiate(Object original) { return original.Copy(); }

		// As in the engine, the object leaves the scene at the end of the frame.
		public static void Destroy(Object obj)
		{
			// Only a GameObject is removed; destroying a component does nothing in this stub,
			// whereas Unity removes the component from its object.
			if (obj is GameObject go) Engine.doomed.Add(go);
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			// Engine.objects holds only GameObjects, so a component type finds nothing here,
			// unlike Unity, which returns the active components of that type.
			var found = Engine.objects.Where(o => o.activeInHierarchy && type.IsInstanceOfType(o)).ToArray();
			var result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}

		static bool Gone(Object o) { return o is null || o.destroyed; }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || Gone(a) && Gone(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o && this == o; }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal bool active = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public void SetActive(bool value) { active = value; }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy); }

		/// <summary>
		/// A message that no script takes is ignored silently here; Unity by default logs an error
		/// when SendMessage finds no receiver.
		/// </summary>
		public void SendMessage(string methodName) { Engine.Send(this, methodName); }

		internal override Object Copy()
		{
			var copy = (GameObject)MemberwiseClone();
			copy.name += "(Clone)";
			copy.components = components.Select(c => (Component)c.Copy()).ToList();
			foreach (var c in copy.components) c.gameObject = copy;
			copy.transform = copy.GetComponent<Transform>();
			Engine.objects.Add(copy);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
	}

	public enum Space { World, Self }

	public class Transform : Component
	{
		public Quaternion rotation = Quaternion.Euler(0, 0, 0);
		public Transform parent;
		Vector3 localPosition;

		// A child keeps its place beside its parent (the scripts turn no parent).
		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value + parent.position * -1; }
		}

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : rotation * translation;
		}

		public void Rotate(Vector3 eulerAngles) { rotation = rotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1;

		public void PlayOneShot(AudioClip clip) { Engine.sounds.Add(clip.name + " vol=" + volume); }
	}

	public class Animation : Behaviour
	{
		public string playing;

		public void Play(string animation) { playing = animation; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Renderer : Component
	{
		public Material material = new Material();

		internal override Object Copy()
		{
			var copy = (Renderer)MemberwiseClone();
			copy.material = (Material)material.Copy();
			return copy;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class Rigidbody : Component { }

	public class Collision { }
}
