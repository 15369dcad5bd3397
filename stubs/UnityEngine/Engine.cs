// Stand-in of the engine (not the engine itself): scene objects, components, the scripts' messages
// and level loading, with the small surface the host drives it through.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine {
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		public static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static string loadedLevel;
		public static bool quit;
		private static string pendingLevel;
		private static StringBuilder log = new StringBuilder();

		public static void Reset(RuntimePlatform platform, string dataPath) {
			objects.Clear();
			scripts.Clear();
			levels.Clear();
			loadedLevel = null;
			pendingLevel = null;
			quit = false;
			log.Clear();
			Time.time = 0f;
			Application.platform = platform;
			Application.persistentDataPath = dataPath;
			PlayerPrefs.Load();
			Input.Reset();
			TouchScreenKeyboard.current = null;
		}

		public static void Log(string line) {
			log.Append(line).Append('\n');
		}

		public static string TakeLog() {
			string text = log.ToString();
			log.Clear();
			Handheld.vibrated = false;
			return text;
		}

		public static void LoadLevel(string name) {
			if(!levels.ContainsKey(name)) {
				Log("unknown level " + name);
				return;
			}
			pendingLevel = name;
		}

		public static void LoadNow(string name) {
			foreach(GameObject o in objects.ToArray()) {
				if(!o.kept) {
					Object.Destroy(o);
				}
			}
			Log("level " + name);
			loadedLevel = name;
			levels[name]();
			foreach(MonoBehaviour s in scripts.ToArray()) {
				// Unity gives Awake only to scripts on active objects; here every script not yet
				// woken on a live object gets it, active or not.
				if(!s.awoken && !s.gameObject.destroyed) {
					s.awoken = true;
					Send(s, "Awake");
				}
			}
		}

		public static bool Frame() {
			foreach(MonoBehaviour s in scripts.ToArray()) {
				if(!s.started && s.IsActive()) {
					s.started = true;
					Send(s, "Start");
				}
			}
			foreach(MonoBehaviour s in scripts.ToArray()) {
				if(s.IsActive()) {
					Send(s, "Update");
				}
			}
			foreach(MonoBehaviour s in scripts.ToArray()) {
				if(s.IsActive()) {
					Send(s, "LateUpdate");
				}
			}
			Time.time += Time.deltaTime;
			Input.EndFrame();
			if(pendingLevel == null) {
				return false;
			}
			string name = pendingLevel;
			pendingLevel = null;
			LoadNow(name);
			return true;
		}

		public static GameObject Find(string nameOrTag) {
			foreach(GameObject o in objects) {
				if(o.activeSelf && (o.name == nameOrTag || o.tag == nameOrTag)) {
					return o;
				}
			}
			return null;
		}

		public static void Send(MonoBehaviour script, string message) {
			MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if(method == null) {
				return;
			}
			try {
				method.Invoke(script, null);
			} catch(TargetInvocationException e) {
				Log("exception in " + script.GetType().Name + "." + message + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}
	}

	public class Object {
		public string name;

		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null) && !o.IsDestroyed();
		}

		internal virtual bool IsDestroyed() {
			return false;
		}

		/// <summary>
		/// Unity destroys after the current Update loop and removes a Component passed to it; here
		/// a GameObject goes at once, OnDestroy is sent to its scripts, and any other Object is
		/// ignored.
		/// </summary>
		public static void Destroy(Object o) {
			GameObject g = o as GameObject;
			if(g == null || g.destroyed) {
				return;
			}
			g.destroyed = true;
			foreach(Component c in g.components) {
				MonoBehaviour s = c as MonoBehaviour;
				if(s != null) {
					Engine.Send(s, "OnDestroy");
					Engine.scripts.Remove(s);
				}
			}
			Engine.objects.Remove(g);
		}

		public static void DontDestroyOnLoad(Object o) {
			((GameObject)o).kept = true;
		}

		/// <summary>
		/// Unity's Instantiate copies every component and child and adds "(Clone)" to the name;
		/// this copy keeps only the name, tag, scale, position and rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public List<Component> components = new List<Component>();
		public Transform transform;
		internal bool kept;
		internal bool destroyed;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		internal override bool IsDestroyed() {
			return destroyed;
		}

		public bool active {
			get { return activeSelf; }
			set { activeSelf = value; }
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour s = c as MonoBehaviour;
			if(s != null) {
				Engine.scripts.Add(s);
			}
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach(Component c in components) {
				if(c is T) {
					return (T)c;
				}
			}
			return null;
		}

		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}

		public Animation animation {
			get { return GetComponent<Animation>(); }
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> found = new List<GameObject>();
			foreach(GameObject o in Engine.objects) {
				if(o.activeSelf && o.tag == tag) {
					found.Add(o);
				}
			}
			return found.ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		internal override bool IsDestroyed() {
			return gameObject.destroyed;
		}

		public Transform transform {
			get { return gameObject.transform; }
		}

		public string tag {
			get { return gameObject.tag; }
		}

		public Renderer renderer {
			get { return gameObject.GetComponent<Renderer>(); }
		}

		public AudioSource audio {
			get { return gameObject.GetComponent<AudioSource>(); }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		internal bool IsActive() {
			return enabled && gameObject.activeSelf && !gameObject.destroyed;
		}
	}

	public class Transform : Component {
		public Vector3 position;
		/// <summary>
		/// Position and localPosition are separate fields here, so setting one leaves the other
		/// unchanged; in Unity they stay linked.
		/// </summary>
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		private Vector3 angles;

		public Vector3 eulerAngles {
			get { return angles; }
			set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}

		public Quaternion rotation {
			get { return Quaternion.Euler(angles); }
			set { eulerAngles = value.eulerAngles; }
		}

		internal static float Wrap(float angle) {
			angle = angle % 360f;
			return angle < 0f ? angle + 360f : angle;
		}
	}
}
