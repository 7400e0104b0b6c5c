// Stand-in for the Unity engine (UnityEngine and UnityEngine.SceneManagement), which can't be had
// here: only the members the scripts, the example and the tests call, and Engine, the frame loop
// that Unity runs, for the example and the tests to drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unity's player loop: scenes built by name, Awake, Start, Update, coroutines and the
	/// deferred Destroy, one frame of Time.deltaTime at a time.
	/// </summary>
	public static class Engine
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static readonly List<GameObject> destroyed = new List<GameObject> ();
		internal static string scene, pendingScene;
		internal static KeyCode? key;
		static int frame;

		static double time => frame * (double)Time.deltaTime;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public double until;
		}

		/// <summary>The active scene's objects, in the order they were made.</summary>
		public static IReadOnlyList<GameObject> Objects => objects;

		public static void AddScene (string name, Action build)
		{
			scenes [name] = build;
		}

		/// <summary>A key pressed by the player is down for the next frame.</summary>
		public static void Press (KeyCode k)
		{
			key = k;
		}

		public static void Run (float seconds)
		{
			for (int i = 0; i < Math.Round (seconds / Time.deltaTime); i++)
				Frame ();
		}

		/// <summary>
		/// Update for every active script, then the coroutines that are due, then the Destroy calls
		/// of the frame; a scene asked for is loaded and started at the frame's end.
		/// </summary>
		public static void Frame ()
		{
			foreach (MonoBehaviour b in All<MonoBehaviour> ())
				if (b)
					Send (b, "Update");
			foreach (Routine r in routines.ToArray ())
				if (r.owner && time >= r.until - 1e-6)
					Step (r);
			routines.RemoveAll (r => !r.owner || r.body == null);
			foreach (GameObject g in destroyed)
				Remove (g);
			destroyed.Clear ();
			if (pendingScene != null)
				Load ();
			key = null;
			frame++;
		}

		/// <summary>Prints what a script throws, and the game goes on, as in Unity.</summary>
		public static void Call (Action action)
		{
			try {
				action ();
			} catch (Exception e) {
				Console.WriteLine (e is TargetInvocationException ? e.InnerException : e);
			}
		}

		static void Load ()
		{
			foreach (GameObject g in objects)
				g.destroyed = true;
			objects.Clear ();
			routines.Clear ();
			scene = pendingScene;
			pendingScene = null;
			scenes [scene] ();
			List<MonoBehaviour> scripts = All<MonoBehaviour> ();
			foreach (MonoBehaviour b in scripts)
				Send (b, "Awake");
			foreach (MonoBehaviour b in scripts)
				Send (b, "Start");
		}

		static void Send (MonoBehaviour b, string message)
		{
			MethodInfo method = b.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (method != null)
				Call (() => method.Invoke (b, null));
		}

		/// <summary>The components of type T on the scene's active objects.</summary>
		internal static List<T> All<T> ()
		{
			return objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<T> ()).ToList ();
		}

		internal static void StartRoutine (MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			Step (r);
			if (r.body != null)
				routines.Add (r);
		}

		/// <summary>Runs a coroutine to its next yield: null waits a frame, WaitForSeconds its time.</summary>
		static void Step (Routine r)
		{
			bool more = false;
			Call (() => more = r.body.MoveNext ());
			if (!more) {
				r.body = null;
				return;
			}
			float wait = r.body.Current is WaitForSeconds w ? w.seconds : 0f;
			r.until = time + Math.Max (wait, Time.deltaTime);
		}

		internal static void Destroy (GameObject g)
		{
			destroyed.Add (g);
		}

		static void Remove (GameObject g)
		{
			g.destroyed = true;
			objects.Remove (g);
			g.transform.parent = null;
			foreach (Transform child in g.transform.children.ToArray ())
				Remove (child.gameObject);
		}
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		internal virtual bool Destroyed => destroyed;

		/// <summary>False for null and for a destroyed object, as Unity's Object is.</summary>
		public static implicit operator bool (Object o)
		{
			return o is not null && !o.Destroyed;
		}

		/// <summary>Clones a GameObject with its components.</summary>
		public static T Instantiate<T> (T original) where T : Object
		{
			GameObject source = original as GameObject;
			GameObject copy = new GameObject (source.name + "(Clone)");
			copy.SetActive (source.activeSelf);
			foreach (Component c in source.components.Where (c => c is not Transform))
				copy.Attach (c.Clone ());
			return copy as T;
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy (Object o)
		{
			Engine.Destroy (o as GameObject);
		}

		public static Object FindObjectOfType (Type type)
		{
			return Engine.All<Component> ().FirstOrDefault (type.IsInstanceOfType);
		}
	}

	/// <summary>An object of the active scene, with a Transform and its other components.</summary>
	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();

		public Transform transform { get; private set; }

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject (string name)
		{
			this.name = name;
			Attach (new Transform ());
			Engine.objects.Add (this);
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		/// <summary>A RectTransform takes the place of the object's Transform, as in a UI object.</summary>
		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			Attach (c);
			return c;
		}

		internal void Attach (Component c)
		{
			c.gameObject = this;
			if (c is Transform t) {
				components.Remove (transform);
				transform = t;
			}
			components.Add (c);
		}

		public static GameObject Find (string name)
		{
			return Engine.objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		internal override bool Destroyed => gameObject.destroyed;

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		internal Component Clone ()
		{
			return (Component)MemberwiseClone ();
		}
	}

	public class MonoBehaviour : Component
	{
		/// <summary>Runs to the first yield now; stops when the object is destroyed.</summary>
		public void StartCoroutine (IEnumerator routine)
		{
			Engine.StartRoutine (this, routine);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Vector3 localScale = Vector3.one;

		/// <summary>Turned by Rotate, which adds to the angles as they are.</summary>
		public Vector3 eulerAngles;

		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		public int childCount => children.Count;

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public void Rotate (float x, float y, float z)
		{
			eulerAngles = new Vector3 (eulerAngles.x + x, eulerAngles.y + y, eulerAngles.z + z);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class Sprite : Object
	{
	}

	public class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public record struct Vector2 (float x, float y);

	public record struct Vector3 (float x, float y, float z)
	{
		public static Vector3 one => new Vector3 (1, 1, 1);
	}

	public record struct Color (float r, float g, float b, float a = 1f);

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		public static bool GetKeyDown (KeyCode k)
		{
			return Engine.key == k;
		}
	}

	public static class Time
	{
		public static float deltaTime => 0.1f;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		public static int Range (int min, int max)
		{
			return random.Next (min, max);
		}
	}

	public static class Mathf
	{
		public static float Sqrt (float f)
		{
			return (float)Math.Sqrt (f);
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public static class Application
	{
		public static void OpenURL (string url)
		{
			Console.WriteLine ("Open URL: " + url);
		}
	}

	/// <summary>
	/// Kept in a text file, a key and its value a line, in the user's application-data folder,
	/// one file a program, so what is stored survives a restart.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly string file = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "PlayerPrefs", AppDomain.CurrentDomain.FriendlyName + ".txt");
		static readonly Dictionary<string, string> values = File.Exists (file) ? File.ReadAllLines (file).Select (l => l.Split ('\t', 2)).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();

		public static bool HasKey (string key) => values.ContainsKey (key);

		public static string GetString (string key, string defaultValue = "") => values.GetValueOrDefault (key, defaultValue);

		public static int GetInt (string key, int defaultValue) => HasKey (key) ? int.Parse (values [key]) : defaultValue;

		public static void SetString (string key, string value)
		{
			values [key] = value;
			Save ();
		}

		public static void SetInt (string key, int value) => SetString (key, value.ToString ());

		public static void DeleteAll ()
		{
			values.Clear ();
			Save ();
		}

		static void Save ()
		{
			Directory.CreateDirectory (Path.GetDirectoryName (file));
			File.WriteAllLines (file, values.Select (p => p.Key + "\t" + p.Value));
		}
	}

	public class HideInInspector : Attribute
	{
	}

	public class Tooltip : Attribute
	{
		public Tooltip (string tooltip)
		{
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public record struct Scene (string name);

	public static class SceneManager
	{
		/// <summary>The scene is loaded at the end of the frame, as Unity does.</summary>
		public static void LoadScene (string name)
		{
			Engine.pendingScene = name;
		}

		public static Scene GetActiveScene ()
		{
			return new Scene (Engine.scene);
		}
	}
}
