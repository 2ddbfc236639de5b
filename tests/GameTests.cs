using System;
using System.IO;
using EVP;
using UnityEngine;
using Xunit;

// Each test plays the scene that the start builds; the engine's statics make them run one after another.
public class GameTests
{
	/// <summary>
	/// Console.SetOut in Play sends all output here, so Logged counts only what this test instance
	/// printed.
	/// </summary>
	readonly StringWriter log = new StringWriter();

	string Play(int level = 1)
	{
		Console.SetOut(log);
		// LevelsName outlives scene loads, so it must be set before Begin. Level 3 is then
		// expected to spawn an object named Level3(Clone).
		LevelsManager.LevelsName = level;
		AdColony.VideoFails = false;
		// Without this, a Quit or scene change left by an earlier test would stop every frame
		// loop, and Run would return that old ending.
		Application.Ended = null;
		return Program.Begin();
	}

	/// <summary>
	/// Counts whole-line matches: splitting on the text plus a newline gives one more piece than
	/// there are matches, so "LogScreen Quit" would not count "LogScreen Quit - No".
	/// </summary>
	int Logged(string line) { return log.ToString().Split(line + Environment.NewLine).Length - 1; }

	static int Earned { get { return PlayerPrefs.GetInt("TotalEarning"); } }

	/// <summary>
	/// True only when input and audio are both on and the body is not paused.
	/// </summary>
	static bool Driving { get { return Program.Bus.GetComponent<VehicleStandardInput>().enabled && Program.Bus.GetComponent<VehicleAudio>().enabled && !Program.Bus.GetComponent<RigidbodyPause>().pause; } }

	[Fact]
	public void LevelStartLoadsTheLevelAndHidesThePanels()
	{
		int earned = Earned;
		// Starts at zero so the test can see the level start put the time scale back to 1.
		Time.timeScale = 0f;
		Assert.StartsWith("[] ", Play(3));
		Assert.NotNull(GameObject.Find("Level3(Clone)"));
		Assert.Equal(earned.ToString(), Program.Game.Mymoney.text);
		Assert.True(AdColony.IsV4VCAvailable("YOUR_ADCOLONY_ZONE_ID"));
		// The product is 1 only when each call was logged exactly once.
		Assert.Equal(1, Logged("RequestInterstitial") * Logged("DestroyBannerAd"));
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ClockCountsDownAndHoldsStillWhilePaused()
	{
		Play(2);
		Program.Run("wait 10");
		// The clock shows 239 after ten seconds, which is 500 frames, and the same value after the
		// pause.
		Assert.Equal("239", Program.Game.Timer.text);
		Assert.Equal("Level 2", Program.Game.CurLevel.text);
		Assert.Equal("0", Program.Game._City_Dollars.text);
		Program.Run("PauseMenu");
		Program.Run("wait 5");
		Assert.Equal("239", Program.Game.Timer.text);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ParkingAddsTheBonusOnceAndShowsOneInterstitial(bool analytics)
	{
		Play(5);
		// With no analytics instance, completing the level still works; only the LogScreen count
		// changes.
		if (!analytics) GoogleAnalytics.instance = null;
		int earned = Earned;
		GameManager.GameTime = 100;
		GameManager.Score = 20;
		Program.Run("park");
		// TotalScore 53 is Score 20 plus the bonus 33, and Earned grows by the same 53.
		Assert.Equal("33", Program.Game.BonusTime.text);
		Assert.Equal("53", Program.Game.TotalScore.text);
		Assert.StartsWith("[LoadingAdvert]", Program.Run("wait 1"));
		Assert.StartsWith("[] ", Program.Run("wait 5"));
		Assert.Equal(earned + 53, Earned);
		Assert.Equal(1, PlayerPrefs.GetInt("Level6"));
		Assert.Equal(analytics ? 1 : 0, Logged("LogScreen Level5Completed"));
		Assert.Equal(1, Logged("ShowInterstitial"));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void CrashOrTimeUpFailsTheLevel(bool crash)
	{
		Play();
		if (crash) Program.Run("crash");
		else GameManager.GameTime = 0.01f;
		// 1.2 s is 60 frames; the advert panel is up then and gone three seconds later, while
		// LevelFailed stays.
		Assert.StartsWith("[LevelFailed LoadingAdvert]", Program.Run("wait 1.2"));
		Assert.StartsWith("[LevelFailed]", Program.Run("wait 3"));
		Assert.True(Program.Bus.GetComponent<RigidbodyPause>().pause);
		if (crash) Assert.False(Program.Bus.GetComponent<VehicleStandardInput>().enabled || Program.Bus.GetComponent<VehicleAudio>().enabled);
		Assert.Equal(1, Logged("LogScreen Level1Failed!"));
		Assert.Equal(1, Logged("ShowInterstitial"));
	}

	[Fact]
	public void EscapeAsksBeforeQuitting()
	{
		Play();
		Assert.StartsWith("[PanelPreClose]", Program.Run("escape"));
		Assert.Equal(0f, Time.timeScale);
		Assert.StartsWith("[PanelPreClose]", Program.Run("PauseMenu"));
		Assert.StartsWith("[] ", Program.Run("BackToGame"));
		Assert.Equal(1f, Time.timeScale);
		Assert.StartsWith("[PanelPreClose]", Program.Run("escape"));
		// The method name is used exactly as GameManager spells it; Run returns "Quit" because
		// Application.Ended was set.
		Assert.Equal("Quit", Program.Run("EixtGame"));
		Assert.Equal(1, Logged("LogScreen Quit - No") * Logged("LogScreen Quit - Yes"));
	}

	[Fact]
	public void PauseMenuTogglesThePausePanel()
	{
		Play();
		Assert.StartsWith("[PausePanel]", Program.Run("PauseMenu"));
		Assert.False(Driving);
		Assert.StartsWith("[] ", Program.Run("PauseMenu"));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Driving);
	}

	[Fact]
	public void EscapeAndPauseAreIgnoredOnceCleared()
	{
		Play();
		Program.Run("park");
		Assert.StartsWith("[] ", Program.Run("escape"));
		Assert.StartsWith("[] ", Program.Run("PauseMenu"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void SaveMeVideoRevivesTheBusOrAddsFiftySeconds()
	{
		Play();
		int earned = Earned;
		Program.Run("crash");
		// The first video revives the crashed bus; the second, after time runs out, leaves 49 on
		// the clock.
		Assert.StartsWith("[] ", Program.Run("WatchVideoFun"));
		Assert.True(Driving);
		GameManager.GameTime = 0.01f;
		Program.Run("wait 1");
		Assert.StartsWith("[] ", Program.Run("WatchVideoFun"));
		Assert.Equal("49", Program.Game.Timer.text);
		// Each of the two videos pays RewardAmount (25), so earnings rise by 50.
		Assert.Equal(earned + 2 * AdColony.RewardAmount, Earned);
	}

	[Fact]
	public void AfterSaveMeTheLevelEndsAsAnyLevelDoes()
	{
		Play();
		Program.Run("crash");
		Program.Run("wait 3");
		Program.Run("WatchVideoFun");
		Program.Run("park");
		Assert.NotEqual("", Program.Game.BonusTime.text);
		Assert.StartsWith("[] ", Program.Run("wait 5"));
		Assert.Equal(1, Logged("LogScreen Level1Completed"));
		// One interstitial comes with the failure after the crash and one with the later
		// completion.
		Assert.Equal(2, Logged("ShowInterstitial"));
	}

	[Fact]
	public void MissingOrFailedVideoSaysSo()
	{
		Play();
		Program.Run("crash");
		AdColony.VideoFails = true;
		Assert.Contains("[LevelFailed] Txt_AdColony: Video Failed... |", Program.Run("WatchVideoFun"));
		// The words become a string and two bools; NOZONE is not a configured zone, so no video is
		// offered.
		Assert.Contains("[LevelFailed] Txt_AdColony: No Video Available |", Program.Run("PlayV4VCAd NOZONE true false"));
		Assert.True(AdColony.IsV4VCAvailable("YOUR_ADCOLONY_FALLBACK_ZONE_ID"));
	}

	[Fact]
	public void NavigationReloadsTheLevel()
	{
		// Next after level 30 comes back to level 1.
		Play(30);
		Program.Run("NextScene");
		Assert.Equal("Level 1", Program.Game.CurLevel.text);
		Program.Run("NextScene");
		Assert.Equal("Level 2", Program.Game.CurLevel.text);
		Program.Run("wait 5");
		Program.Run("Restart");
		// Restart reloads the level, so the five seconds already spent are gone.
		Assert.Equal("249", Program.Game.Timer.text);
		Program.Run("crash");
		Assert.StartsWith("[] ", Program.Run("LoadAgain"));
		Program.Run("PauseMenu");
		// Leaving for another scene while paused still resets the time scale to 1.
		Assert.Equal("Scene Menu", Program.Run("LoadScene Menu"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void LinksOpenTheirAddresses()
	{
		Play();
		Program.Run("LoadUrl http://localhost/rate");
		Program.Run("LoadMoreGames http://localhost/more");
		Assert.Equal(1, Logged("LogScreen Rate Us") * Logged("OpenURL http://localhost/rate") * Logged("OpenURL http://localhost/more"));
	}
}
