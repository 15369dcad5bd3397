/*
 * Drives the main menu and profile scenes with taps and checks the log lines, level loads and
 * prefs they produce. Each test calls Start first to build the host on the fixture's data folder,
 * and tests that restart pass a platform to compare editor and phone runs. The two helpers pick
 * out one log line, so a command that logs a given line twice or not at all fails.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests : Game {
	[Fact]
	public void MenuButtonsOpenSubmenusAndPageTheTrackLists() {
		Start();
		// The sound, then the panel and wheel animations appear in this order, so Contains on the
		// joined lines checks the sequence too.
		Assert.Contains("sound selection\nanimation MainPanel HideMenu\nanimation 1PlayerPanel ShowSubmenu\nanimation Wheel WheelMenu-1Player\n", Run("tap Menu1Player"));
		// On page 0, Down does nothing and logs nothing; eight Up taps move through pages 0 to 8
		// and a ninth logs nothing, so the list is expected to have nine pages.
		Assert.Equal("", Run("tap Menu1PlayerDown"));
		for(int page = 0; page < 8; page++) {
			Assert.Contains("animation 1PlayerPanel Menu" + page + "-Menu" + (page + 1), Run("tap Menu1PlayerUp"));
		}
		Assert.Equal("", Run("tap Menu1PlayerUp"));
		Assert.Contains("animation 1PlayerPanel Menu8-Menu7", Run("tap Menu1PlayerDown"));
		Assert.Contains("animation MainPanel ShowMenu\nanimation 1PlayerPanel HideSubmenu\nanimation Wheel Wheel1Player-Menu", Run("tap Menu1PlayerBack"));
		Assert.Contains("animation ScoresPanel ShowSubmenu", Run("tap MenuScores"));
		Assert.Contains("animation ScoresPanel Menu0-Menu1", Run("tap MenuScoresUp"));
		Assert.Contains("animation ScoresPanel Menu1-Menu0", Run("tap MenuScoresDown"));
		Assert.Contains("animation Wheel WheelScores-Menu", Run("tap MenuScoresBack"));
		Assert.Contains("animation MultiplayerPanel ShowSubmenu", Run("tap MenuMultiplayer"));
		Assert.Contains("animation Wheel WheelMultiplayer-Menu", Run("tap MenuMultiplayerBack"));
		Assert.Contains("animation InfoPanel ShowSubmenu", Run("tap MenuInfo"));
		Assert.Contains("animation Wheel WheelInfo-Menu", Run("tap MenuInfoBack"));
	}

	[Fact]
	public void PickingATrackStoresItsTargetsAndOpensTheProfile() {
		Start();
		Assert.Contains("sound start\nlevel profile", Run("tap Menu1PlayerJerez"));
		Assert.Equal("jerez", PlayerPrefs.GetString("track"));
		// Picking a track resets track_time to 1000, the value the score scene shows as not
		// classified, and stores the track's three medal targets, for jerez 25.5, 27.5 and 29.5 s.
		Assert.Equal(1000f, PlayerPrefs.GetFloat("track_time", 0f));
		Assert.Equal(new float[] {25.5f, 27.5f, 29.5f}, new float[] {PlayerPrefs.GetFloat("gold_time", 0f), PlayerPrefs.GetFloat("silver_time", 0f), PlayerPrefs.GetFloat("bronze_time", 0f)});
	}

	[Fact]
	public void EachCupShowsTheStoredMedal() {
		Start();
		// Cup values 3, 2 and 1 stand for gold, silver and bronze; the keys use the track name
		// with its space, and a track with no stored cup shows no cup object.
		PlayerPrefs.SetInt("qatar_cup", 3);
		PlayerPrefs.SetInt("laguna seca_cup", 2);
		PlayerPrefs.SetInt("phillip island_cup", 1);
		Load("menu");
		Assert.Equal("gold cup", Find("QatarCup").renderer.material.name);
		Assert.Equal("silver cup", Find("LagunasecaCup").renderer.material.name);
		Assert.Equal("bronze cup", Find("PhillipCup").renderer.material.name);
		Assert.Null(Find("JerezCup"));
	}

	[Fact]
	public void ScoresTrackOpensItsWorldScores() {
		Start();
		Assert.Contains("level world_score", Run("tap MenuScoresLagunaseca"));
		Assert.Equal("laguna seca", PlayerPrefs.GetString("track"));
	}

	[Fact]
	public void StoreLeaderboardAndQuit() {
		Start();
		OpensThePaidEditionsPage(Run("tap FullVersion"));
		// GameCenter exists only on iPhone, so the editor run finds nothing to tap while the
		// iPhone restart logs the leaderboard call.
		Assert.Contains("nothing to tap named GameCenter", Run("tap GameCenter"));
		Assert.Contains("quit", Run("tap MenuQuit"));
		// Engine.quit is set by Application.Quit, which also saves the prefs.
		Assert.True(Engine.quit);
		Start(RuntimePlatform.IPhonePlayer);
		Assert.Contains("leaderboard", Run("tap GameCenter"));
	}

	[Fact]
	public void ProfileEditsTheNameAndPlaysTheStoredTrack() {
		Start();
		Run("tap Menu1PlayerQatar");
		Assert.Equal("unnamed", Text("Name"));
		// Leading and trailing spaces are trimmed and the name is cut to 16 characters: "Alexander
		// the Great Rider" becomes "Alexander the Gr".
		Run("tap ProfileName", "type   Alexander the Great Rider  ");
		Assert.Equal("Alexander the Gr", Text("Name"));
		Assert.Equal("Alexander the Gr", PlayerPrefs.GetString("name"));
		OpensThePaidEditionsPage(Run("tap FullVersion"));
		Assert.Contains("level menu", Run("tap MenuScores"));
		Run("tap Menu1PlayerQatar");
		Assert.Equal("Alexander the Gr", Text("Name"));
		Assert.Contains("level qatar", Run("tap ButtonPlay"));
	}

	[Fact]
	public void LiteEditionStoresOnlyTeamZeroAndShowsTheLock() {
		Start();
		// In the lite edition, browsing to another team shows the lock and leaves the stored team
		// at 0; two Back taps show moto_14, also locked, and the stored team is still 0.
		Run("tap Menu1PlayerQatar", "tap ProfileTeamNext");
		Assert.Equal("team/equipo_2", Find("Team").renderer.material.mainTexture.name);
		Assert.NotNull(Find("Locked"));
		Assert.Equal(0, PlayerPrefs.GetInt("team", -1));
		Run("tap ProfileTeamBack");
		Assert.Null(Find("Locked"));
		Run("tap ProfileTeamBack");
		Assert.Equal("moto_14", Find("Motorcycle").renderer.material.mainTexture.name);
		Assert.NotNull(Find("Locked"));
		Assert.Equal(0, PlayerPrefs.GetInt("team", -1));
	}

	[Fact]
	public void AdsReachThePluginOnAPhoneOnly() {
		string log = Start(RuntimePlatform.Android);
		// On Android the start log initialises the ad plugin and shows the top-right ad; opening
		// the profile disables ads and shows them bottom-right, while the editor run makes no java
		// call at all.
		Assert.Contains("java com.unity3d.Plugin.AdmobFacade.Init(com.unity3d.player.UnityPlayer.currentActivity, YOUR_ADMOB_PUBLISHER_ID)\njava com.unity3d.Plugin.AdmobFacade.ShowAdsTopRight()", log);
		Assert.Contains("java com.unity3d.Plugin.AdmobFacade.DisableAds()\nlevel profile\njava com.unity3d.Plugin.AdmobFacade.ShowAdsBottomRight()", Run("tap Menu1PlayerQatar"));
		Assert.DoesNotContain("java", Start() + Run("tap Menu1PlayerQatar"));
	}

	[Fact]
	public void RatePromptFromTheThirdLaunchOnAPhone() {
		string vote = "java com.unity3d.Plugin.VoteFacade.Init(com.unity3d.player.UnityPlayer.currentActivity, market://details?id=";
		// The vote counter in prefs counts every launch, the editor one included, and reaches 5
		// after five starts; the rate prompt appears from the third Android launch, once per
		// launch, and must not name the paid edition's id.
		Assert.DoesNotContain(vote, Start(RuntimePlatform.Android));
		Assert.DoesNotContain(vote, Start(RuntimePlatform.Android));
		Assert.False(LineStarting(Start(RuntimePlatform.Android), vote).EndsWith("pro)"));
		Assert.False(LineStarting(Start(RuntimePlatform.Android), vote).EndsWith("pro)"));
		Assert.DoesNotContain("VoteFacade", Start());
		Assert.Equal(5, PlayerPrefs.GetInt("vote", 0));
	}

	// The lite edition links to the paid edition's store page.
	static void OpensThePaidEditionsPage(string log) {
		string line = LineStarting(log, "open ");
		Assert.StartsWith("open https://play.google.com/store/apps/details?id=", line);
		Assert.EndsWith("pro", line);
	}

	// The one line of the log that begins with start.
	static string LineStarting(string log, string start) {
		List<string> lines = new List<string>();
		foreach(string line in log.Split('\n')) {
			if(line.StartsWith(start)) {
				lines.Add(line);
			}
		}
		// Assert.Single fails when no line, or more than one line, begins with start.
		return Assert.Single(lines);
	}
}
