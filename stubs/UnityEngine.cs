// Stand-in for the Unity engine: the members these scripts call, one scene of named objects and the frames the start runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static implicit operator bool(Object o) { return o != null; }
		public static Object Instantiate(Object original) { return new GameObject(original.name + "(Clone)"); }
	}

	public class GameObject : Object
	{
		// The loaded scene's objects.
		public static readonly List<GameObject> Scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public bool activeSelf = true;

		public GameObject(string name) { this.name = name; Scene.Add(this); }
		public static GameObject Find(string name) { return Scene.Find(g => g.activeSelf && g.name == name); }
		public void SetActive(bool value) { activeSelf = value; }
		public T GetComponent<T>() where T : Component { return (T)components.Find(c => c is T); }
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this, name = name };
			components.Add(component);
			component.Call("Awake");
			component.Call("OnEnable");
			return component;
		}
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
				c.Call(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		// Calls the script's own message method, public or not, if it has one.
		internal void Call(string methodName, params object[] args)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) method.Invoke(this, args);
		}
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message) { Debug.Log(message); }
	}

	public class Collider : Component { }

	public class Collision { }

	public static class Time
	{
		public static float timeScale = 1f, deltaTime, unscaledDeltaTime;

		// One frame: Start of each script not yet started, then Update of each enabled script on an active object.
		public static void Frame(float seconds)
		{
			unscaledDeltaTime = seconds;
			deltaTime = seconds * timeScale;
			List<MonoBehaviour> scripts = GameObject.Scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour s in scripts.Where(s => !s.started)) {
				s.started = true;
				s.Call("Start");
			}
			foreach (MonoBehaviour s in scripts.Where(s => s.enabled && s.gameObject.activeSelf))
				s.Call("Update");
			Input.Pressed = null;
		}
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		// The key pressed in the coming frame.
		public static KeyCode? Pressed;

		public static bool GetKeyDown(KeyCode key) { return Pressed == key; }
	}

	public static class Resources
	{
		// A level's art is not in this code: a blank placeholder named after the path.
		public static Object Load(string path) { return new Object { name = path }; }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key) { return ints.TryGetValue(key, out int value) ? value : 0; }
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class Screen { public static int sleepTimeout; }

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }

	public static class Application
	{
		public static int loadedLevel;
		// The start's builder of the game scene, and why the run ended: a quit or another scene.
		public static Action Loader;
		public static string Ended;

		public static void Quit() { Ended = "Quit"; }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void LoadLevel(int index)
		{
			GameObject.Scene.Clear();
			Loader();
		}
		public static void LoadLevel(string name)
		{
			GameObject.Scene.Clear();
			Ended = "Scene " + name;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component { public string text = ""; }
}
