/*
 * Exercises the fixed-track challenge race and the tutorial on top of RaceScene's builders. Tracks
 * lays two inactive track prefabs under a FixedRaceSceneManager. Each test then loads the scene,
 * advances Host's clock, and sends trigger messages or button presses. It checks the game state,
 * panels, timers, medals and saved Data. Track() walks from the spline the bike rides up to its
 * root, so comparing it before and after RunAgain shows whether a new copy of the track was put in
 * place.
 */
using UnityEngine;
using Xunit;

public class ChallengeTests : RaceScene
{
	// The bike, the camera and tracks (silver under 2 s pays 50, bronze under 3) with the spot at z 20.
	FixedRaceSceneManager Tracks()
	{
		Bike();
		Add<smoothfollow>("camera").distance = 4;
		var f = Add<FixedRaceSceneManager>("manager");
		f.levels = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			// The prefab is inactive and kept among the assets, so a loaded race rides an
			// instantiated copy; J28 and J31 see it named "track1(Clone)".
			var t = f.levels[i] = Prefab("track" + i);
			var tc = t.AddComponent<TrackController>();
			tc.timeLimitSilver = 2;
			tc.silverAwardCoin = 50;
			tc.timeLimitBronze = 3;
			var spot = Add<PlayerSpotController>("spot", t);
			spot.transform.position = Vector3.forward * 20;
			spot.firstSpline = Spline(t, 100);
		}
		return f;
	}

	/// <summary>
	/// The root of the bike's current road spline is the track copy, because each spot's first
	/// spline is created inside its track.
	/// </summary>
	GameObject Track() => bike.currentRoadSplineController.transform.root.gameObject;

	[Fact]
	public void J28_TrackLoad()
	{
		var f = Tracks();
		// Two bikes are listed, and the loaded scene must switch on the bike and leave moto1 off,
		// as checked below.
		f.motos = new[] { bike.gameObject, Obj("moto1") };
		bike.gameObject.SetActive(false);
		// Level 5 lies beyond the two tracks, yet the assertion below expects track1, the last
		// one, to be loaded.
		D.CurrentChallenageLevel = 5;
		Load();
		Host.Broadcast("OnLevelWasLoaded", 2);
		Host.Frame();
		var track = Track();
		Assert.Equal("track1(Clone)", track.name);
		// Loading turns the bike back on outside endless mode and gives it more than 2 s of
		// invincibility.
		Assert.True(On(bike.gameObject) && !On(f.motos[1]) && !bike.endlessMode && bike.invincibleTime > 2);
		Assert.Equal(20, bike.transform.position.z, 0);
		// 16 is the spot's z 20 less the follow camera's distance 4, so the camera starts behind
		// the placed bike.
		Assert.Equal(16, smoothfollow.self.transform.position.z, 0);
		// RunAgain switches off the track that was ridden and brings in another copy, so Track()
		// after one frame returns a different object.
		f.RunAgain();
		Host.Frame();
		Assert.False(track.activeInHierarchy);
		Assert.NotSame(track, Track());
	}

	[Fact]
	public void J29_LapTimer()
	{
		Bike();
		var tc = Add<TrackController>("track");
		// 3725 s is 1 h 2 min 5 s, shown below as "01:02:05"; 125.5 shows as "00:02:05", so the
		// fraction is dropped.
		tc.timeLimitGold = 3725;
		tc.timeLimitSilver = 60;
		tc.timeLimitBronze = 125.5f;
		var hud = Ui<FixedRaceRunningPanel>("hud");
		Load();
		// The first second passes before the race runs and is not counted: after 2.5 s of running,
		// the elapsed label reads "00:00:02", whole seconds only.
		Host.Run(1);
		bike.m_GameState = GameState.running;
		// Vital 25 gives the bar fill of 0.25 checked below.
		A.vital = 25;
		Host.Run(2.5f);
		Eq("00:00:02 01:02:05 00:01:00 00:02:05", hud.timeElapseLabel.text, hud.goldTimeLabel.text, hud.silverTimeLabel.text, hud.bronzeTimeLabel.text);
		Assert.Equal(0.25f, hud.m_VitalSprite.fillAmount);
	}

	[Fact]
	public void J30_Finish()
	{
		Tracks();
		var cam = Fill(bike.gameObject.AddComponent<RaceEnd>()).endCamera;
		cam.AddComponent<RaceEndCamera>();
		var clip = cam.AddComponent<Animation>();
		var win = cam.AddComponent<AudioSource>();
		cam.AddComponent<WinSound>();
		UI();
		var done = Fill(ui.missionCompletePanel.AddComponent<MissionCompletePanel>());
		var finish = Add<FixedRaceEndTrigger>("finish");
		D.IsTutorialComplete = true;
		// Ride waits out the 3.1 s countdown because the UI is present; 1.4 s more of racing stays
		// under the silver limit of 2 s.
		Ride();
		Host.Run(1.4f);
		Enter(finish);
		Host.Run(0.06f);
		Is(GameState.raceEnd);
		Assert.True(On(ui.missionCompletePanel) && !On(ui.m_RunningPanel));
		Assert.True(clip.IsPlaying("RaceEndWander") && win.isPlaying);
		// 1.4 s earns silver: 2 stars, a best time of 1 in whole seconds, and the 50 silver coins.
		Eq("2 1 50", D.GetLevelStar(0), D.GetLevelBestTime(0), D.CurrentCoin);
		Assert.True(On(done.winObj) && On(done.silverObj) && !On(done.goldObj));
		Eq("50 00:00:01", done.awardCoinLabel.text, done.winTimeLabel.text);
		ToMenu(done);
		var track = Track();
		// RunAgain hides the complete panel and the end camera; after the next 3.1 s countdown the
		// bike runs again on a new track copy.
		Press(done, "RunAgain");
		Assert.False(On(ui.missionCompletePanel) || On(cam));
		Host.Run(3.1f);
		Is(GameState.running);
		Assert.NotSame(track, Track());
		// Forcing the elapsed time: 2.5 s is under bronze's 3, so the bronze object shows, while 9
		// s beats no limit and the lose object shows.
		foreach (var (time, shown) in new[] { (2.5f, done.bronzeObj), (9f, done.loseObj) })
		{
			TrackController.self.timeElapse = time;
			Enter(finish);
			Host.Run(0.06f);
			Assert.True(On(shown));
			Press(done, "RunAgain");
			Host.Run(3.1f);
		}
	}

	[Fact]
	public void J31_ChallengeList()
	{
		Tracks();
		UI().challengeBackMessage.target = ui.gameObject;
		var fail = Fill(ui.m_FailPanel.AddComponent<FixedRaceFailPanel>());
		var item = Ui<FixedRaceMissionItem>("level1", ui.challengePanel);
		item.levelIndex = 1;
		D.SetLevelUnlocked(1, true);
		Ride();
		// Opens the challenge list from a panel and backs out: the list must replace that panel,
		// and the back message must bring the panel back.
		void Via(GameObject from, string there)
		{
			Host.Run(0.06f);
			Press(ui, there);
			Assert.True(On(ui.challengePanel) && !On(from));
			Click(ui.challengeBackMessage);
			Assert.True(On(from) && !On(ui.challengePanel));
		}
		// Via waits 0.06 s first, so the panel opened by MissionComplete or RaceOver is showing
		// before the button is pressed.
		ui.MissionComplete();
		Via(ui.missionCompletePanel, "CompleteToChallenge");
		ui.RaceOver();
		Via(ui.m_FailPanel, "FailToChallenge");
		// From the fail panel's list, playing level 1, unlocked above, loads track1 and starts a
		// countdown with the list closed.
		Press(ui, "FailToChallenge");
		Press(item, "OnPlay");
		Host.Frame();
		var track = Track();
		Assert.Equal("track1(Clone)", track.name);
		Assert.False(On(ui.challengePanel));
		Is(GameState.countdown);
		// A failed run followed by the fail panel's RunAgain also replaces the track, hides the
		// fail panel and counts down again.
		ui.RaceOver();
		Host.Run(3.1f);
		Press(fail, "RunAgain");
		Host.Frame();
		Assert.NotSame(track, Track());
		Assert.False(On(ui.m_FailPanel));
		Is(GameState.countdown);
	}

	[Fact]
	public void J32_Tutorial()
	{
		Fill(Bike().gameObject.AddComponent<RaceEnd>());
		UI();
		var done = ui.missionCompletePanel.AddComponent<TutorialCompletePanel>();
		var teach = Ui<TeachPanel>("teach");
		var lesson = Add<TutorialTrigger>("lesson");
		lesson.type = TutorialType.hit;
		Add<TrackController>("track").timeLimitGold = 99;
		var finish = Add<TutorialEndTrigger>("finish");
		Ride();
		Enter(lesson);
		// The hit lesson opens the teach panel with only its hit image shown and freezes time.
		Assert.True(On(teach.teachPanel) && On(teach.hitObj) && !On(teach.turnObj) && Time.timeScale == 0);
		Press(teach, "OnOK");
		// After OnOK the same lesson trigger no longer opens the panel, and time runs again.
		Enter(lesson);
		Assert.True(!On(teach.teachPanel) && Time.timeScale == 1);
		Enter(finish);
		Host.Run(0.06f);
		Is(GameState.raceEnd);
		Assert.True(On(ui.missionCompletePanel) && D.IsTutorialComplete);
		// Finishing the tutorial marks it complete but records no star for level 0.
		Assert.Equal(0, D.GetLevelStar(0));
		ToMenu(done);
	}

	[Fact]
	public void Award_AtMedalLimits()
	{
		var tc = Add<TrackController>("track");
		tc.timeLimitGold = 10;
		tc.timeLimitSilver = 20;
		tc.timeLimitBronze = 30;
		tc.goldAwardCoin = 100;
		tc.silverAwardCoin = 50;
		tc.bronzeAwardCoin = 20;
		Load();
		// Sets the elapsed time, awards, and reports the coins won, level 0's stars and the coin
		// total.
		string Award(float time)
		{
			tc.timeElapse = time;
			tc.Award();
			return string.Join(" ", tc.WinCoin(), D.GetLevelStar(0), D.CurrentCoin);
		}
		// The limits are strict: 10 s equals the gold limit, so silver pays 50 and gives 2 stars.
		Assert.Equal("50 2 50", Award(10));
		// 5 s is under gold, so 100 more coins make 150 and the stars rise to 3.
		Assert.Equal("100 3 150", Award(5));
		// 20 s equals silver's limit, so bronze pays 20 for 170 in all; the stars stay at 3, the
		// best earned.
		Assert.Equal("20 3 170", Award(20));
		// 30 s reaches bronze's limit as well, so nothing is paid.
		Assert.Equal("0 3 170", Award(30));
		// The best time kept is the smallest one given, 5.
		Assert.Equal(5, D.GetLevelBestTime(0));
	}

	// The challenge race's and the tutorial's pause: panel sound muted; RunAgain resumes through
	// their running panel and reloads the track.
	[Theory, InlineData(false), InlineData(true)]
	public void J23_ChallengeAndTutorialPause(bool tutorial)
	{
		Tracks();
		UI();
		Fill(Add<TeachPanel>("teach"));
		GameObject running = ui.m_RunningPanel, paused = ui.m_PausePanel;
		// The pause and running panels differ between challenge and tutorial, and both take the
		// same path below.
		Component pause = tutorial ? Fill(paused.AddComponent<TutorialPausePanel>()) : Fill(paused.AddComponent<FixedRacePausePanel>());
		if (tutorial) Fill(running.AddComponent<TutorialRunningPanel>());
		else Fill(running.AddComponent<FixedRaceRunningPanel>());
		var sound = ui.gameObject.AddComponent<AudioSource>();
		ui.gameObject.AddComponent<SoundController>();
		Ride();
		// Escape for one frame pauses: time stops, the UI sound is muted and the pause panel
		// shows.
		Input.keysDown.Add(KeyCode.Escape);
		Host.Frame();
		Assert.True(Time.timeScale == 0 && sound.volume == 0 && On(paused));
		var track = Track();
		// RunAgain from the pause restores time and sound, closes the pause panel, and reloads the
		// track into a new countdown.
		Press(pause, "RunAgain");
		Host.Frame();
		Assert.True(Time.timeScale == 1 && sound.volume == 1 && !On(paused));
		Assert.NotSame(track, Track());
		Is(GameState.countdown);
	}
}
