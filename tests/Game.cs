/*
 * Base fixture for every test class: xunit builds a fresh Game for each test, so each test gets
 * its own temp data folder and lap server, and Dispose stops the server and deletes the folder.
 * Parallel runs are disabled because Engine, PlayerPrefs and HttpClient.DefaultProxy are static
 * and shared by all tests.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the host on a data folder of its own, with the lap server stand-in on a free loopback
// port behind the proxy setting, and drives it with the host's commands.
public class Game : IDisposable {
	public string data = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
	public LapServer server = new LapServer();
	public Host host;

	public Game() {
		// Binding port 0 makes the system pick a free loopback port, which is read back and
		// released so the lap server can bind it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server.Start(port);
		// With this proxy set, every HttpClient the game creates sends its request to the lap
		// server, whatever host the URL names.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
		Directory.CreateDirectory(data);
	}

	public string Start(RuntimePlatform platform = RuntimePlatform.WindowsEditor) {
		host = new Host(platform, data);
		return host.startLog;
	}

	public string Load(string level) {
		Engine.LoadNow(level);
		return Run("wait 0.1");
	}

	public string Race(string track) {
		PlayerPrefs.SetString("track", track);
		return Load(track);
	}

	public string Run(params string[] commands) {
		string log = "";
		foreach(string command in commands) {
			log += host.Run(command);
		}
		return log;
	}

	public string Until(Func<bool> done) {
		string log = "";
		// Polls up to 300 times, each a 10 ms real sleep plus 0.05 s of game time, so background
		// web fetches can finish; the assertion fails the test if done never becomes true.
		for(int i = 0; i < 300 && !done(); i++) {
			Thread.Sleep(10);
			log += host.Run("wait 0.05");
		}
		Assert.True(done());
		return log;
	}

	public static GameObject Find(string name) {
		return Engine.Find(name);
	}

	public static string Text(string name) {
		GameObject o = Engine.Find(name);
		return o == null ? null : o.GetComponent<TextMesh>().text;
	}

	public static bool Shows(string name) {
		return Engine.Find(name).GetComponent<GUIText>().enabled;
	}

	public static CarScript Car() {
		return Engine.Find("Car").GetComponent<CarScript>();
	}

	public string DataFile(string name) {
		return Path.Combine(data, name);
	}

	public void Dispose() {
		server.Stop();
		Directory.Delete(data, true);
	}
}
