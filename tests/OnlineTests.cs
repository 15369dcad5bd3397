/*
 * Exercises the online features against the fixture's lap server: Store puts laps straight into
 * its list, and the tests check the requests the game logs, the texts it shows once replies
 * arrive, and the replay file and prefs it writes. Until is used wherever an HTTP reply must
 * arrive before a check.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class OnlineTests : Game {
	/// <summary>
	/// Ids follow the list count, so the first stored lap gets id 1; every stored lap uses
	/// motorcycle 2 and the same two replay lines.
	/// </summary>
	private void Store(string name, int circuit, int time, int android) {
		Lap lap = new Lap();
		lap.id = server.laps.Count + 1;
		lap.nombre = name;
		lap.moto = 2;
		lap.circuito = circuit;
		lap.tiempo = time;
		lap.data = "100 42 0 0\n200 42 0 0.1\n";
		lap.android = android;
		server.laps.Add(lap);
	}

	[Fact]
	public void AChallengeCodeShowsTheRivalAndRacesIt() {
		Store("Ann", 1, 12345, 1);
		Start();
		Assert.Contains("keyboard NumberPad", Run("tap MenuScoresChallenge"));
		// The code typed on the number pad is sent to the lap server as a lap id.
		Assert.Contains("ServletDataById?id=1\n", Run("type 1"));
		Until(() => Text("MultiplayerLoading") == "Ready!");
		Assert.Equal("Name: Ann|Track: jerez|Time: 12345", Text("MultiplayerName") + "|" + Text("MultiplayerTrack") + "|" + Text("MultiplayerTime"));
		// The replay file holds name, motorcycle, circuit, Unknown in the language line, a zero,
		// the time in ms, then the lap's replay lines; circuit 1 shows as jerez.
		Assert.StartsWith("Ann\n2\n1\nUnknown\n0\n12345\n100 42 0 0\n", File.ReadAllText(DataFile("vs_replay.rep")));
		// Code 7 matches no lap, so Play stays on the menu and multiplayer stays unset.
		Run("tap MenuScoresChallenge", "type 7", "tap ButtonPlay");
		Assert.Equal("menu", Engine.loadedLevel);
		Assert.Equal(0, PlayerPrefs.GetInt("multiplayer", 0));
		Run("tap MenuScoresChallenge", "type 1");
		Until(() => Text("MultiplayerLoading") == "Ready!");
		Assert.Contains("level profile", Run("tap ButtonPlay"));
		Assert.Equal("jerez", PlayerPrefs.GetString("track"));
		Assert.Equal(1, PlayerPrefs.GetInt("multiplayer", 0));
		// The rival's track sets the medal targets, here jerez's gold of 25.5 s.
		Assert.Equal(25.5f, PlayerPrefs.GetFloat("gold_time", 0f));
	}

	[Fact]
	public void AnEmptyOrUnknownCodeLeavesLoading() {
		Store("Ann", 1, 12345, 1);
		Start();
		host.paced = true;
		Run("tap MenuScoresChallenge", "type ", "wait 1.5");
		Assert.Equal("Loading...", Text("MultiplayerLoading"));
		// Neither an empty code nor an unknown one leaves Loading..., and Play then does nothing
		// and no replay file is written.
		Run("tap MenuScoresChallenge", "type 7", "wait 1.5", "tap ButtonPlay");
		Assert.Equal("Loading...", Text("MultiplayerLoading"));
		Assert.Equal("menu", Engine.loadedLevel);
		Assert.False(File.Exists(DataFile("vs_replay.rep")));
	}

	[Fact]
	public void TheBestLapIsUploadedAndItsCodeShown() {
		Start(RuntimePlatform.Android);
		PlayerPrefs.SetString("track", "qatar");
		PlayerPrefs.SetFloat("qatar_lap1", 12.5f);
		// The saved best lap holds a line that is not four numbers; the uploaded data checked
		// below is expected to lack it.
		File.WriteAllText(DataFile("qatar_bestlap.rep"), "Ann\n3\n0\nEnglish\n0\n12500\n88 42 0 0\nbad line\n92 42 0 0.1\n");
		Assert.Contains("ServletStoreLap", Load("challenge"));
		// Before the server has returned a code, Share does not open the intent.
		Assert.DoesNotContain("OpenIntent()", Run("tap Share"));
		Until(() => Text("Code") == "1");
		// A time of 12500 ms is shown as 0:12.500.
		Assert.Equal("1|qatar|0:12.500", Text("CodeMobile") + "|" + Text("Track") + "|" + Text("Time"));
		Lap lap = server.laps[0];
		// The upload carries android 1 because the host started on Android, and qatar is circuit
		// 0.
		Assert.Equal("Ann 3 0 12500 1", lap.nombre + " " + lap.moto + " " + lap.circuito + " " + lap.tiempo + " " + lap.android);
		Assert.Equal("88 42 0 0\n92 42 0 0.1\n", lap.data);
		Assert.Contains("java com.unity3d.Plugin.IntentFacade.OpenIntent(1)", Run("tap Share"));
		Assert.Contains("level qatar", Run("tap Respawn"));
	}

	[Fact]
	public void WorldScoresListTheFastestLapsAndRaceOne() {
		Store("Ann", 16, 15000, 1);
		Store("Bob", 16, 12000, 0);
		Store("Cy", 17, 20000, 1);
		// This lap has the fastest time on circuit 16 and a tab in its name; the checks below
		// expect row 1 to stay empty with no Play button, and Bob and Ann in rows 2 and 3 by time.
		Store("Tab\tName", 16, 9000, 1);
		Start();
		Assert.Contains("ServletScoresByCircuit?circuito=16\n", Run("tap MenuScoresPhillip"));
		Until(() => Find("Play2") != null);
		Assert.Equal("phillip island", Text("Track"));
		Assert.Null(Find("Play1"));
		Assert.Equal("", Text("Name1"));
		// A lap with android 0 shows the apple material, and motorcycle 2 shows as moto_3.
		Assert.Equal("Bob 0:12.000 apple", Text("Name2") + " " + Text("Time2") + " " + Find("Platform2").renderer.material.name);
		Assert.Equal("Ann 0:15.000 android", Text("Name3") + " " + Text("Time3") + " " + Find("Platform3").renderer.material.name);
		Assert.Equal("moto_3", Find("Moto2").renderer.material.mainTexture.name);
		Assert.Null(Find("Play4"));
		Lap[] laps = server.laps.ToArray();
		// With the server emptied, fetching lap 2 fails, so the tap must leave the scene and write
		// no replay; the laps are put back afterwards.
		server.laps.Clear();
		host.paced = true;
		Run("tap Play2", "wait 1");
		Assert.Equal("world_score", Engine.loadedLevel);
		Assert.False(File.Exists(DataFile("vs_replay.rep")));
		server.laps.AddRange(laps);
		Assert.Contains("ServletDataById?id=2\n", Run("tap Play2"));
		Until(() => Engine.loadedLevel == "profile");
		Assert.StartsWith("Bob\n", File.ReadAllText(DataFile("vs_replay.rep")));
		Assert.Equal(1, PlayerPrefs.GetInt("multiplayer", 0));
		// Racing a phillip island lap sets that track's gold target of 17.5 s.
		Assert.Equal(17.5f, PlayerPrefs.GetFloat("gold_time", 0f));
		Assert.Equal("phillip island", PlayerPrefs.GetString("track"));
		Start();
		Run("tap MenuScoresPhillip");
		// Next moves from circuit 16 to 17, shown as valencia, and Previous asks for 16 again.
		Assert.Contains("ServletScoresByCircuit?circuito=17\n", Run("tap Next"));
		Until(() => Text("Name1") == "Cy");
		Assert.Equal("valencia", Text("Track"));
		Assert.Contains("ServletScoresByCircuit?circuito=16\n", Run("tap Previous"));
	}
}
