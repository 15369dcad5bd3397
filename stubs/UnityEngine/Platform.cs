// Stand-in of the engine's platform services: application, stored preferences, input, time, the
// on-screen keyboard, web requests and the Java bridge. The device's own parts are only logged.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;

namespace UnityEngine {
	/// <summary>
	/// Imitates the engine's platform classes with plain static fields and extra setters such as
	/// Input.TouchAt, Lift, SetAxes and EndFrame for a driver to call. Device actions like opening
	/// links, vibrating, the leaderboard, the keyboard and Java calls are only written to
	/// Engine.Log, where Unity would perform them.
	/// </summary>
	public enum RuntimePlatform {
		WindowsEditor,
		Android,
		IPhonePlayer
	}

	public enum SystemLanguage {
		English
	}

	public static class Application {
		public static RuntimePlatform platform;
		public static string persistentDataPath;
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		public static bool isEditor {
			get { return platform == RuntimePlatform.WindowsEditor; }
		}

		/// <summary>
		/// Unity loads the scene at that build index; this stub maps 0 to the level named menu and
		/// any other index to "#" plus the number.
		/// </summary>
		public static void LoadLevel(int index) {
			Engine.LoadLevel(index == 0 ? "menu" : "#" + index);
		}

		public static void LoadLevel(string name) {
			Engine.LoadLevel(name);
		}

		public static void OpenURL(string url) {
			Engine.Log("open " + url);
		}

		public static void Quit() {
			Engine.Log("quit");
			PlayerPrefs.Save();
			Engine.quit = true;
		}
	}

	/// <summary>
	/// Unity keeps prefs in the platform's own store; here they live in memory and reach prefs.txt
	/// only through Load and Save.
	/// </summary>
	public static class PlayerPrefs {
		private static Dictionary<string, object> values = new Dictionary<string, object>();

		private static string FilePath() {
			return Path.Combine(Application.persistentDataPath, "prefs.txt");
		}

		public static void Load() {
			values.Clear();
			if(!File.Exists(FilePath())) {
				return;
			}
			foreach(string line in File.ReadAllLines(FilePath())) {
				string[] parts = line.Split('\t');
				if(parts[0] == "i") {
					values[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
				} else if(parts[0] == "f") {
					values[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
				} else {
					values[parts[1]] = parts[2];
				}
			}
		}

		public static void Save() {
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, object> pair in values) {
				string type = pair.Value is int ? "i" : (pair.Value is float ? "f" : "s");
				lines.Add(type + "\t" + pair.Key + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath(), lines);
		}

		private static T Get<T>(string key, T defaultValue) {
			object value;
			if(values.TryGetValue(key, out value) && value is T) {
				return (T)value;
			}
			return defaultValue;
		}

		public static int GetInt(string key, int defaultValue) {
			return Get(key, defaultValue);
		}

		public static float GetFloat(string key, float defaultValue) {
			return Get(key, defaultValue);
		}

		public static string GetString(string key, string defaultValue) {
			return Get(key, defaultValue);
		}

		public static string GetString(string key) {
			return Get(key, "");
		}

		public static void SetInt(string key, int value) {
			values[key] = value;
		}

		public static void SetFloat(string key, float value) {
			values[key] = value;
		}

		public static void SetString(string key, string value) {
			values[key] = value;
		}
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		public static Vector3 mousePosition;
		private static bool mouseUp;
		private static float horizontal;
		private static float vertical;
		private static List<Touch> touches = new List<Touch>();

		public static float GetAxis(string axis) {
			return axis == "Horizontal" ? horizontal : (axis == "Vertical" ? vertical : 0f);
		}

		public static bool GetMouseButtonUp(int button) {
			return button == 0 && mouseUp;
		}

		public static int touchCount {
			get { return touches.Count; }
		}

		public static Touch GetTouch(int index) {
			return touches[index];
		}

		public static void Reset() {
			mouseUp = false;
			horizontal = 0f;
			vertical = 0f;
			touches.Clear();
		}

		public static void SetAxes(float h, float v) {
			horizontal = h;
			vertical = v;
		}

		public static void Tap(Vector3 position) {
			mousePosition = position;
			mouseUp = true;
		}

		public static void TouchAt(int id, float x, float y) {
			Touch touch = new Touch();
			touch.fingerId = id;
			touch.position = new Vector2(x, y);
			touch.phase = TouchPhase.Began;
			for(int i = 0; i < touches.Count; i++) {
				if(touches[i].fingerId == id && touches[i].phase != TouchPhase.Ended) {
					touch.phase = TouchPhase.Moved;
					touches[i] = touch;
					return;
				}
			}
			touches.Add(touch);
		}

		public static void Lift(int id) {
			for(int i = 0; i < touches.Count; i++) {
				if(touches[i].fingerId == id) {
					Touch touch = touches[i];
					touch.phase = TouchPhase.Ended;
					touches[i] = touch;
				}
			}
		}

		internal static void EndFrame() {
			mouseUp = false;
			for(int i = touches.Count - 1; i >= 0; i--) {
				Touch touch = touches[i];
				if(touch.phase == TouchPhase.Ended) {
					touches.RemoveAt(i);
				} else {
					touch.phase = TouchPhase.Stationary;
					touches[i] = touch;
				}
			}
		}
	}

	public static class Screen {
		public static int width = 800;
		public static int height = 480;
	}

	public static class Time {
		public static float time;
		public static float deltaTime = 1f / 30f;
	}

	public static class Handheld {
		internal static bool vibrated;

		/// <summary>
		/// Unity vibrates on every call; this stub logs only the first call until vibrated is
		/// cleared.
		/// </summary>
		public static void Vibrate() {
			if(!vibrated) {
				vibrated = true;
				Engine.Log("vibrate");
			}
		}
	}

	public static class Social {
		public static void ShowLeaderboardUI() {
			Engine.Log("leaderboard");
		}
	}

	public enum TouchScreenKeyboardType {
		ASCIICapable,
		NumberPad
	}

	public class TouchScreenKeyboard {
		public static TouchScreenKeyboard current;
		public string text;
		public bool done;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type) {
			current = new TouchScreenKeyboard();
			current.text = text;
			Engine.Log("keyboard " + type);
			return current;
		}
	}

	public class WWWForm {
		public List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string name, string value) {
			fields.Add(new KeyValuePair<string, string>(name, value));
		}

		public void AddField(string name, int value) {
			AddField(name, value.ToString(CultureInfo.InvariantCulture));
		}
	}

	public class WWW {
		private volatile bool finished;
		private string body = "";
		private string failure;

		public WWW(string url) {
			Engine.Log("www GET " + url);
			Fetch(url, null);
		}

		public WWW(string url, WWWForm form) {
			Engine.Log("www POST " + url);
			Fetch(url, form);
		}

		public bool isDone {
			get { return finished; }
		}

		public string text {
			get { return finished ? body : ""; }
		}

		public string error {
			get { return finished ? failure : null; }
		}

		private async void Fetch(string url, WWWForm form) {
			using(HttpClient client = new HttpClient()) {
				try {
					HttpResponseMessage response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
					body = await response.Content.ReadAsStringAsync();
					if(!response.IsSuccessStatusCode) {
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				} catch(Exception e) {
					body = "";
					failure = e.Message;
				}
			}
			finished = true;
		}
	}

	public class AndroidJavaObject : IDisposable {
		protected string className;

		public AndroidJavaObject(string className) {
			this.className = className;
		}

		public override string ToString() {
			return className;
		}

		public void Dispose() {
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {
		}

		public void CallStatic(string method, params object[] args) {
			Engine.Log("java " + className + "." + method + "(" + string.Join(", ", args) + ")");
		}

		/// <summary>
		/// Unity reads the Java field's value; this stub returns a new object that only carries the
		/// class and field name.
		/// </summary>
		public T GetStatic<T>(string field) {
			return (T)(object)new AndroidJavaObject(className + "." + field);
		}
	}

	public class HideInInspector : Attribute {
	}

	public class RequireComponent : Attribute {
		public RequireComponent(Type type) {
		}
	}
}
