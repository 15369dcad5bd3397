// The engine's part of starting the game, which the engine itself would do and can't here: loads
// level 0, runs the frames at a fixed 1/30 s step and turns typed commands into input, printing what
// the scripts logged and what the screen shows.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

public class Host {
	/// <summary>
	/// When true, Frames sleeps so that frame i ends no sooner than i/30 s after the command began;
	/// with the default false, frames run back to back.
	/// </summary>
	public bool paced;
	public string startLog;

	/// <summary>
	/// Reset must come first because it empties the level table that Register fills; the one Frame
	/// gives the menu's scripts their Start and a first Update.
	/// </summary>
	public Host(RuntimePlatform platform, string dataPath) {
		Engine.Reset(platform, dataPath);
		Scenes.Register();
		Engine.LoadNow("menu");
		Engine.Frame();
		startLog = Engine.TakeLog();
	}

	public static void Main(string[] args) {
		RuntimePlatform platform = RuntimePlatform.WindowsEditor;
		string data = "data";
		// Arguments are read in flag and value pairs: an unknown flag is skipped together with its
		// value, and an unpaired last word is ignored.
		for(int i = 0; i + 1 < args.Length; i += 2) {
			if(args[i] == "--platform") {
				platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1]);
			} else if(args[i] == "--data") {
				data = args[i + 1];
			}
		}
		Host host = new Host(platform, Path.GetFullPath(data));
		host.paced = true;
		Console.Write(host.startLog);
		string line;
		while(!Engine.quit && (line = Console.ReadLine()) != null) {
			Console.Write(host.Run(line));
		}
		if(!Engine.quit) {
			Application.Quit();
		}
	}

	/// <summary>
	/// Returns the log the command produced, plus the dump for "screen"; a blank line returns ""
	/// and leaves the log for the next command.
	/// </summary>
	public string Run(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string screen = "";
		if(words.Length == 0) {
			return "";
		}
		switch(words[0]) {
			case "tap":
				// The name is the rest of the line rather than the second word, so names
				// containing spaces work.
				Tap(line.Trim().Substring(3).Trim());
				break;
			case "keys":
				Input.SetAxes(Number(words[1]), Number(words[2]));
				Frames(1);
				break;
			case "touch":
				Input.TouchAt(int.Parse(words[1]), Number(words[2]), Number(words[3]));
				Frames(1);
				break;
			case "lift":
				Input.Lift(int.Parse(words[1]));
				Frames(1);
				break;
			case "type":
				TouchScreenKeyboard keyboard = TouchScreenKeyboard.current;
				if(keyboard == null) {
					Engine.Log("no keyboard is open");
					break;
				}
				// The text after "type" loses one separator character: "type hello world" sets
				// "hello world", and a bare "type" sets "".
				string text = line.Substring(line.IndexOf("type") + 4);
				keyboard.text = text.Length > 0 ? text.Substring(1) : "";
				keyboard.done = true;
				TouchScreenKeyboard.current = null;
				Frames(1);
				break;
			case "wait":
				// Seconds become frames at 30 per second, rounded: "wait 1.5" runs 45 frames and
				// "wait 0.01" runs none.
				Frames((int)Math.Round(Number(words[1]) * 30));
				break;
			case "screen":
				screen = Dump();
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				Engine.Log("unknown command " + words[0]);
				break;
		}
		return Engine.TakeLog() + screen;
	}

	/// <summary>
	/// Taps the centre of the Collider rect, or else of the pixel inset, of the first matching
	/// active object in creation order: cell 3's rect (120, 0, 40, 40) is tapped at (140, 20).
	/// </summary>
	private void Tap(string name) {
		foreach(GameObject o in Engine.objects) {
			Collider collider = o.GetComponent<Collider>();
			GUITexture gui = o.GetComponent<GUITexture>();
			if(o.activeSelf && (o.name == name || o.tag == name) && (collider != null || gui != null)) {
				Rect r = collider != null ? collider.rect : gui.pixelInset;
				Input.Tap(new Vector3(r.x + r.width / 2f, r.y + r.height / 2f, 0f));
				Frames(1);
				return;
			}
		}
		Engine.Log("nothing to tap named " + name);
	}

	/// <summary>
	/// If the last counted frame loads a level, one more frame runs, so the new level's scripts get
	/// Start and Update before the command returns. Pacing aims frame i at i*1000/30 ms, so frame 3
	/// lands at 100 ms; late frames skip sleeping until they are back on time.
	/// </summary>
	private void Frames(int count) {
		Stopwatch clock = Stopwatch.StartNew();
		for(int i = 1; i <= count && !Engine.quit; i++) {
			if(Engine.Frame() && i == count) {
				count++;
			}
			long due = i * 1000 / 30 - clock.ElapsedMilliseconds;
			if(paced && due > 0) {
				Thread.Sleep((int)due);
			}
		}
	}

	private static float Number(string text) {
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	private static string Show(float value) {
		return value.ToString("0.##", CultureInfo.InvariantCulture);
	}

	private static string Dump() {
		StringBuilder screen = new StringBuilder();
		foreach(GameObject o in Engine.objects) {
			if(!o.activeSelf) {
				continue;
			}
			screen.Append(o.name + " [" + o.tag + "]");
			foreach(Component c in o.components) {
				TextMesh mesh = c as TextMesh;
				GUIText label = c as GUIText;
				Renderer renderer = c as Renderer;
				Animation animation = c as Animation;
				GUITexture gui = c as GUITexture;
				if(mesh != null) {
					screen.Append(" \"" + mesh.text + "\"");
				}
				if(label != null && label.enabled) {
					screen.Append(" \"" + label.text + "\"");
				}
				if(renderer != null) {
					screen.Append(" material " + renderer.material.name);
					if(renderer.material.mainTexture != null) {
						screen.Append(" texture " + renderer.material.mainTexture.name);
					}
				}
				if(animation != null && animation.lastClip != null) {
					screen.Append(" clip " + animation.lastClip);
				}
				if(gui != null) {
					Rect r = gui.pixelInset;
					screen.Append(" inset " + Show(r.x) + "," + Show(r.y) + "," + Show(r.width) + "," + Show(r.height));
				}
			}
			if(o.tag == "Car" || o.tag == "GhostCar" || o.tag == "MainCamera") {
				Transform t = o.transform;
				screen.Append(" at " + Show(t.position.x) + "," + Show(t.position.z) + " heading " + Show(t.eulerAngles.y));
			}
			screen.Append('\n');
		}
		return screen.ToString();
	}
}
