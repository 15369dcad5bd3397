/*
 * Races on the track scenes by giving key input, teleporting the car onto checkpoints with Place
 * and advancing game time with wait, then checks the HUD labels, ghost car, replay files and
 * stored times. Checkpoint 1 is at (124, 42) and Lap visits the other three in order, so a Place
 * sequence can finish a lap without driving. The results tests set track_time and lap prefs
 * directly and load the score scene.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class RaceTests : Game {
	/// <summary>
	/// Key and wait steps that drive one whole qatar lap; the lap test below expects it to take
	/// exactly 12.5 s.
	/// </summary>
	private static readonly string[] readmeLap = {"keys 0 1", "wait 5.6", "keys -1 1", "wait 0.9", "keys 0 1", "wait 0.9", "keys -1 1", "wait 0.93",
		"keys 0 1", "wait 2.8", "keys -1 1", "wait 0.93", "keys 0 1", "wait 0.7", "keys -1 1", "wait 0.93", "keys 0 1", "wait 0.5", "keys 0 -1", "wait 2"};
	/// <summary>
	/// A replay in the file layout the game reads: name, motorcycle, circuit, language, a zero, the
	/// time in ms, then one line of four numbers per sample.
	/// </summary>
	private const string replay = "Rival\n4\n0\nEnglish\n0\n1000\n100 42 0 0\n200 42 0 0.1\n300 42 0 0.2\n";

	private void Place(float x, float z) {
		Car().transform.position = new Vector3(x, 1f, z);
		// A 0.1 s step lets the game react to the new position, such as a checkpoint crossing,
		// before the next move.
		Run("wait 0.1");
	}

	// Crosses checkpoints 2, 3 and 4, waits, and crosses 1 again.
	private void Lap(string seconds) {
		Place(360, 120);
		Place(204, 200);
		Place(40, 120);
		Run("wait " + seconds);
		Place(124, 42);
	}

	private static string Label(string name) {
		return Find(name).GetComponent<GUIText>().text;
	}

	[Fact]
	public void ThrottleRaisesSpeedAndGearAndGrassSlowsTheBike() {
		Start();
		Race("qatar");
		float marker = Find("MinimapPlayer").GetComponent<GUITexture>().pixelInset.x;
		Run("keys 0 1", "wait 1.5");
		int speed = int.Parse(Label("Speed"));
		// After 1.5 s of full throttle the speed is expected between 90 and 150 in third gear,
		// with two spark bursts for the two upshifts from first.
		Assert.InRange(speed, 90, 150);
		Assert.Equal("3", Label("Gear"));
		Assert.Equal(2, Find("GearSparks").GetComponent<ParticleEmitter>().emitted);
		Assert.Equal("Velocity: " + Car().velocity, Text("Debug"));
		// The camera is expected 10 units ahead of the car on x, to 3 decimals.
		Assert.Equal(Car().transform.position.x + 10f, Find("Main Camera").transform.position.x, 3);
		Assert.True(Find("MinimapPlayer").GetComponent<GUITexture>().pixelInset.x > marker);
		// This point is on grass: the bike vibrates and the speed falls to 40 to 70; at the next
		// point dust is thrown and the speed drops further.
		Car().transform.position = new Vector3(200f, 1f, 120f);
		Assert.Contains("vibrate", Run("wait 1.5"));
		int grass = int.Parse(Label("Speed"));
		Assert.InRange(grass, 40, 70);
		Car().transform.position = new Vector3(146f, 1f, 226f);
		Run("wait 0.5");
		Assert.True(Find("Dust").GetComponent<ParticleEmitter>().emit);
		Assert.True(int.Parse(Label("Speed")) < grass);
	}

	[Fact]
	public void ADrivenLapShowsItsTimeAndIsStoredAsBest() {
		Start();
		Race("qatar");
		Run(readmeLap);
		// The lap label prints 0:12:500 with a colon before the milliseconds, unlike the results
		// scene's 0:17.250.
		Assert.Equal("Lap time: 0:12:500", Label("LapTime"));
		Assert.True(Shows("BestLapTime"));
		Assert.Equal(12.5f, PlayerPrefs.GetFloat("qatar_lap1", 0f), 2);
		// The lap time is stored both as the track's best, qatar_lap1, and as track_time, which
		// the score scene reads.
		Assert.Equal(PlayerPrefs.GetFloat("qatar_lap1", 0f), PlayerPrefs.GetFloat("track_time", 0f));
		Run("wait 5");
		Assert.False(Shows("LapTime"));
		Assert.False(Shows("BestLapTime"));
	}

	[Fact]
	public void CheckpointsOutOfOrderMakeNoLap() {
		Start();
		Race("qatar");
		// Checkpoint 3 before 2 breaks the order, so returning to 1 makes no lap and stores no
		// best; the test then expects 3, 4 and 1 to complete one.
		Place(124, 42);
		Place(204, 200);
		Place(360, 120);
		Place(40, 120);
		Place(124, 42);
		Assert.False(Shows("LapTime"));
		Assert.Equal(100000f, PlayerPrefs.GetFloat("qatar_lap1", 100000f));
		Place(204, 200);
		Place(40, 120);
		Place(124, 42);
		Assert.True(Shows("LapTime"));
	}

	[Fact]
	public void ASlowerLapKeepsTheBestAndItsGhost() {
		Start();
		// A stored best of 1 s beats the lap of about 1.4 s driven here, so only track_time
		// changes and no best-lap replay is written.
		PlayerPrefs.SetFloat("qatar_lap1", 1f);
		Race("qatar");
		Place(124, 42);
		Lap("1");
		Assert.True(Shows("LapTime"));
		Assert.False(Shows("BestLapTime"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("qatar_lap1", 0f));
		Assert.InRange(PlayerPrefs.GetFloat("track_time", 0f), 1.3f, 1.5f);
		Run("tap Quit");
		Assert.False(File.Exists(DataFile("qatar_bestlap.rep")));
	}

	[Fact]
	public void ABestLapBecomesTheGhostOfTheNextRace() {
		Start();
		Race("phillip island");
		Place(124, 42);
		Lap("1");
		Assert.Contains("level score", Run("tap Quit"));
		string[] lines = File.ReadAllLines(DataFile("phillip island_bestlap.rep"));
		// Header of a new best lap: default name Unnamed, motorcycle 0, circuit 16 for phillip
		// island, the language and 0, then the time in ms and the first sample at checkpoint 1.
		Assert.Equal(new string[] {"Unnamed", "0", "16", "English", "0"}, lines[0..5]);
		Assert.InRange(int.Parse(lines[5]), 1300, 1500);
		Assert.Equal("124 42 0 0", lines[6]);
		Assert.Contains("level phillip island", Run("tap Respawn"));
		Transform ghost = Find("GhostCar").transform;
		Run("wait 1");
		// The ghost stays at x 0 until the car reaches checkpoint 1, then starts replaying.
		Assert.Equal(0f, ghost.position.x);
		Place(124, 42);
		Run("wait 0.1");
		Assert.InRange(ghost.position.x, 130f, 360f);
	}

	[Fact]
	public void InChallengeModeTheGhostReplaysTheRival() {
		Start();
		File.WriteAllText(DataFile("vs_replay.rep"), replay);
		PlayerPrefs.SetInt("multiplayer", 1);
		Race("qatar");
		// With multiplayer set, the ghost replays vs_replay.rep instead of the track's best lap:
		// the name Rival, and motorcycle 4 shown as moto_5.
		Assert.Equal("Rival", Text("GhostName"));
		Place(124, 42);
		Assert.InRange(Find("GhostCar").transform.position.x, 150f, 250f);
		Assert.Equal("moto_5", Find("GhostCar").renderer.material.mainTexture.name);
		Lap("0");
		Run("tap Quit");
		// A lap in challenge mode is never saved as the track's best-lap replay.
		Assert.False(File.Exists(DataFile("qatar_bestlap.rep")));
	}

	[Fact]
	public void AWallEndsTheRaceAndQuitLeavesIt() {
		Start();
		Race("qatar");
		GUIText crash = Find("Crash").GetComponent<GUIText>();
		Assert.False(crash.enabled);
		// Full first-axis input at full throttle runs into a wall within 2.5 s; the crash label
		// shows and the race moves to the score level.
		Assert.Contains("level score", Run("keys 1 1", "wait 0.5", "keys 0 1", "wait 2"));
		Assert.True(crash.enabled);
		Race("qatar");
		Assert.Contains("level score", Run("tap Quit"));
	}

	[Fact]
	public void OnAPhoneTheJoystickSteersAndThePadsGiveThrottle() {
		Start(RuntimePlatform.Android);
		Race("qatar");
		TouchInputScript touch = Find("TouchInput").GetComponent<TouchInputScript>();
		// Finger 1 dragged from x 100 to 160 steers 0.75; finger 2 at x 620 gives throttle 1,
		// finger 3 at 740 leaves it at 1 while 2 is down, and with 2 lifted the input is -1. A
		// drag from x 400 moves neither input, so both return to 0.
		Run("touch 1 100 60", "touch 1 160 60", "wait 0.1");
		Assert.Equal(0.75f, touch.input.x);
		Run("touch 2 620 100", "wait 1");
		Assert.Equal(1f, touch.input.y);
		Assert.True(Car().velocity > 10f);
		Run("touch 3 740 180", "wait 0.1");
		Assert.Equal(1f, touch.input.y);
		Run("lift 2", "wait 0.1");
		Assert.Equal(-1f, touch.input.y);
		Run("lift 1", "lift 3", "touch 4 400 60", "touch 4 500 60", "wait 0.1");
		Assert.Equal(0f, touch.input.x);
		Assert.Equal(0f, touch.input.y);
	}

	[Fact]
	public void ResultsAwardTheCupTheTimeEarns() {
		Start();
		Run("tap Menu1PlayerSilverstone");
		// On silverstone, whose targets are 16.5, 18.5 and 20.5 s, 17.25 s falls between gold and
		// silver, so silver, cup 2, is awarded.
		PlayerPrefs.SetFloat("track_time", 17.25f);
		PlayerPrefs.SetFloat("silverstone_lap1", 17.25f);
		Load("score");
		Assert.NotNull(Find("Silver"));
		Assert.Null(Find("Gold"));
		Assert.Null(Find("Turtle"));
		Assert.Equal(2, PlayerPrefs.GetInt("silverstone_cup", 0));
		Assert.Equal("silverstone results", Text("TrackResults"));
		Assert.Equal("0:17.250", Text("CurrentTime"));
		Assert.Equal("Best time  0:17.250", Text("BestTime"));
		Assert.Equal("0:16.500 0:18.500 0:20.500", Text("GoldTime") + " " + Text("SilverTime") + " " + Text("BronzeTime"));
	}

	[Fact]
	public void TheStoredCupOnlyRises() {
		Start();
		Run("tap Menu1PlayerQatar");
		PlayerPrefs.SetInt("qatar_cup", 2);
		// 22 s earns only bronze, so the stored silver (2) stays; 18 s raises it to gold (3), and
		// a later silver or a non-classifying 1000 s leaves 3.
		PlayerPrefs.SetFloat("track_time", 22f);
		Load("score");
		Assert.NotNull(Find("Bronze"));
		Assert.Equal(2, PlayerPrefs.GetInt("qatar_cup", 0));
		PlayerPrefs.SetFloat("track_time", 18f);
		Load("score");
		Assert.NotNull(Find("Gold"));
		PlayerPrefs.SetFloat("track_time", 20f);
		Load("score");
		Assert.NotNull(Find("Silver"));
		Assert.Equal(3, PlayerPrefs.GetInt("qatar_cup", 0));
		PlayerPrefs.SetFloat("track_time", 1000f);
		Load("score");
		Assert.NotNull(Find("Turtle"));
		Assert.Equal("Didn't classify", Text("CurrentTime"));
		Assert.Equal("Didn't classify yet", Text("BestTime"));
		Assert.Equal(3, PlayerPrefs.GetInt("qatar_cup", 0));
	}

	[Fact]
	public void ResultsRestartReturnOrChallengeOnlyWithABestLap() {
		Start();
		Run("tap Menu1PlayerQatar");
		PlayerPrefs.SetFloat("track_time", 20f);
		Load("score");
		// Challenge opens only when the track has a best-lap replay file; without one the tap logs
		// nothing.
		Assert.Equal("", Run("tap MenuScoresChallenge"));
		File.WriteAllText(DataFile("qatar_bestlap.rep"), replay);
		Assert.Contains("level challenge", Run("tap MenuScoresChallenge"));
		Load("score");
		Assert.Contains("level qatar", Run("tap Respawn"));
		// Restarting resets track_time to 1000, the value that counts as not classified.
		Assert.Equal(1000f, PlayerPrefs.GetFloat("track_time", 0f));
		Load("score");
		Assert.Contains("level menu", Run("tap MenuScores"));
	}
}
