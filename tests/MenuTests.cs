/*
 * Tests the main menu scene. Menu() gives UIManager a UIPanel object for each public GameObject
 * field it declares, found by reflection, and P() reads those fields back by name. Choice builds
 * one picker scene shared by riders and cars. Characters or Cars then bind the current, selected,
 * unlocked and unlock delegates to the matching Data members, so Choose, Buy and the rule tests
 * run for either picker. Each test sets Data and calls Load, then drives frames, clicks, keys or
 * SendMessage calls. It checks panels, coins, and the ad and Application state.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// The menu (level 0): J1-J13, then the rules they rest on.
public class MenuTests : SceneTest
{
	/// <summary>
	/// Shared save data: tests set coins, unlocks and settings on it before Load and read the
	/// results back.
	/// </summary>
	readonly Data data = Data.Self;
	UIManager ui;
	Animation camAnim;
	Camera cam3d;
	Transform[] tags;
	GameObject[] labels, buttons;
	GameObject unlockPanel;
	UILabel price, coins;
	MoreMoneyPanel more;
	Component panel;
	/// <summary>
	/// Bound by Characters or Cars, so the same checks read the chosen and highlighted index of
	/// whichever picker is under test.
	/// </summary>
	Func<int> current, selected;
	Func<int, bool> unlocked;
	Action<int> unlock;

	/// <summary>
	/// Reads a public field of UIManager by its name, so tests can name panels with the strings
	/// that Go and the navigation table pass around.
	/// </summary>
	GameObject P(string field) { return (GameObject)typeof(UIManager).GetField(field).GetValue(ui); }
	static bool[] On(params GameObject[] gs) { return Array.ConvertAll(gs, g => g.activeSelf); }
	bool[] Boxes() { return On(P("characterBox"), P("carBox")); }
	/// <summary>
	/// Adds the key to this frame's presses and runs that single frame.
	/// </summary>
	static void Key(KeyCode k) { Input.keysDown.Add(k); Host.Frame(); }

	// UIManager with each of its objects (a UIPanel, only the main one on) and the menu camera.
	void Menu()
	{
		ui = Add<UIManager>("ui");
		// Every public GameObject field gets its own panel object, so each navigation method sent
		// by name finds real panels to switch.
		foreach (FieldInfo f in typeof(UIManager).GetFields())
			if (f.FieldType == typeof(GameObject))
			{
				GameObject p = Add<UIPanel>(f.Name).gameObject;
				// Only the main panel starts on, as the menu is at launch.
				p.SetActive(f.Name == "m_MainPanel");
				f.SetValue(ui, p);
			}
		camAnim = Add<Animation>("camera");
		camAnim.gameObject.AddComponent<UICameraController>();
	}

	void More() { more = Add<MoreMoneyPanel>("more"); more.dialog = Obj("dialog", more.gameObject); }

	// Models T (box, tag) at three depths before the scene camera; unlock buttons U, price 100 x index;
	// the panel at the orthographic UI camera, as NGUI lays it out.
	S Choice<T, U, S, C>(string indexField, string labelField) where T : Component where U : Component where S : Component where C : Component
	{
		cam3d = Add<Camera>("camera3d");
		UICamera.currentCamera = Add<Camera>("uicamera");
		UICamera.currentCamera.transform.position = new Vector3(100, 0, 0);
		UICamera.currentCamera.orthographic = true;
		// dynamic lets the test set index, price and the selector and panel fields that the
		// generic constraints cannot reach.
		dynamic s = Add<S>("selector"), p = Add<C>("panel", UICamera.currentCamera.gameObject);
		tags = new Transform[3];
		labels = new GameObject[3];
		buttons = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			T model = Add<T>("model" + i);
			// The models sit at x -3, 0, 3 and z 10, 15, 20, so each projects to its own screen
			// point for Tap.
			model.transform.position = new Vector3(3 * i - 3, 0, 10 + 5 * i);
			model.gameObject.AddComponent<Collider>();
			tags[i] = Obj("tag", model.gameObject).transform;
			tags[i].localPosition = Vector3.up;
			labels[i] = Obj("label" + i, p.gameObject);
			// The index field's name differs between the two trigger types, so it is set by name.
			typeof(T).GetField(indexField).SetValue(model, i);
			dynamic u = Add<U>("unlock" + i, p.gameObject);
			u.index = i;
			// Prices run 0, 100, 200, so Buy's 250 coins cover model 2 and leave 50.
			u.price = 100 * i;
			buttons[i] = u.gameObject;
		}
		More();
		s.m_SceneCamera = cam3d;
		s.m_TagPositionTrans = tags;
		// The label array field has a different name on each panel type, so it is set by name.
		typeof(C).GetField(labelField).SetValue(p, labels);
		p.unlockButtons = buttons;
		p.unlockPanel = unlockPanel = Obj("confirm");
		p.priceLabel = price = Add<UILabel>("price");
		p.coinLabel = coins = Add<UILabel>("coins");
		panel = p;
		return s;
	}

	void Characters()
	{
		CharacterSelector s = Choice<CharacterSelectTrigger, CharacterUnlock, CharacterSelector, CharacterPanel>("m_CharacterIndex", "m_CharacterLabels");
		current = () => data.CurrentCharacter;
		selected = () => s.currentSelected;
		unlocked = data.GetCharacterUnlocked;
		unlock = i => data.SetCharacterUnlocked(i, true);
	}

	void Cars()
	{
		CarSelector s = Choice<CarSelectTrigger, CarUnlock, CarSelector, CarPanel>("m_CarIndex", "m_CarLabels");
		current = () => data.CurrentCar;
		selected = () => s.currectSelected;
		unlocked = data.GetCarUnlocked;
		unlock = i => data.SetCarUnlocked(i, true);
	}

	void Tap(int i)
	{
		// Projects model i, the tag's parent, to the screen and clicks there for one frame.
		Input.mousePosition = cam3d.WorldToScreenPoint(tags[i].parent.position);
		Input.mouseButtonDown = true;
		Host.Frame();
	}

	MissionItem Mission(int level, int cost)
	{
		MissionItem m = Add<MissionItem>("mission", P("m_ChanllengePanel"));
		GameObject o = m.gameObject;
		m.levelIndex = level;
		m.unlockPrice = cost;
		m.priceLabel = Add<UILabel>("price", o);
		m.bestTimeLabel = Add<UILabel>("time", o);
		// These five children are set by field name, so Shown can report them in a set order:
		// play, unlock, gold, silver, bronze.
		foreach (string f in new[] { "playButton", "unlockButton", "goldStar", "silverStar", "bronzeStar" })
			typeof(MissionItem).GetField(f).SetValue(m, Obj(f, o));
		return m;
	}

	static bool[] Shown(MissionItem m) { return On(m.playButton, m.unlockButton, m.goldStar, m.silverStar, m.bronzeStar); }

	[Fact]
	public void J1_MenuStart()
	{
		Menu();
		data.AppOpenTime = 1;
		// The saved volume 0.4 must reach AudioListener once the menu loads.
		data.Volumn = 0.4f;
		Load();
		Host.Frame();
		Adunion4Unity ads = Adunion4Unity.Instance;
		Assert.Equal(0.4f, AudioListener.volume);
		// Loading the menu preloads both ad kinds, shows the banner and asks for the "gamestart"
		// interstitial.
		Assert.True(ads.bannerPreloaded && ads.interstitialPreloaded && ads.bannerShown);
		Assert.Equal(7, ads.bannerPosition);
		Assert.Equal("gamestart", ads.lastInterstitial);
	}

	// Camera moves play the clip named after their method.
	void Go(string method, string shown, string hidden, bool move = false)
	{
		// Stopping the clip first makes the IsPlaying checks below depend only on this move.
		camAnim.Stop();
		ui.SendMessage(method);
		UIPanel p = P(shown).GetComponent<UIPanel>();
		Assert.Equal(new[] { true, false }, On(p.gameObject, P(hidden)));
		// The panel just shown starts transparent and fades in: it is still below full at 0.5 s
		// and full by 2.1 s.
		Assert.Equal(0f, p.alpha);
		Host.Run(0.5f);
		Assert.True(p.alpha < 1f, method);
		// Only moves among the main, character and car panels play a camera clip; the other panels
		// fade in with the camera still.
		Assert.Equal(move, camAnim.IsPlaying(method));
		Assert.Equal(move, camAnim.isPlaying);
		Host.Run(1.6f);
		Assert.True(p.alpha >= 1f, method);
	}

	[Fact]
	public void J2_MenuNavigation()
	{
		Menu();
		// GameMode is left at 1 to check that entering the character panel from the main one
		// resets it to 0.
		data.GameMode = 1;
		Load();
		Go("MainToCharacter", "m_CharacterPanel", "m_MainPanel", true);
		Assert.Equal(0, data.GameMode);
		// characterBox and carBox follow the panel: the character box goes with the character
		// panel, the car box with the car panel.
		Assert.Equal(new[] { true, false }, Boxes());
		Go("CharacterToCar", "m_CarPanel", "m_CharacterPanel", true);
		Assert.Equal(new[] { false, true }, Boxes());
		Go("CarToCharacter", "m_CharacterPanel", "m_CarPanel", true);
		Assert.Equal(new[] { true, false }, Boxes());
		Go("CharacterToMain", "m_MainPanel", "m_CharacterPanel", true);
		// Each main-menu target must fade in over the main panel and hand back to it on the way
		// out, with no camera clip.
		foreach (var (name, other) in new[] { ("Option", "m_OptionPanel"), ("Shop", "m_ShopPanel"), ("Stat", "m_statPanel"),
			("Help", "helpPanel"), ("About", "aboutPanel"), ("Challenge", "m_ChanllengePanel") })
		{
			Go("MainTo" + name, other, "m_MainPanel");
			Go(name + "ToMain", "m_MainPanel", other);
		}
		// moreGamePanel is switched on by hand because MainToMoreGame opens a link, as J4 shows.
		P("moreGamePanel").SetActive(true);
		Go("MoreGameToMain", "m_MainPanel", "moreGamePanel");
	}

	[Fact]
	public void J3_Exit()
	{
		Menu();
		GameObject dialog = P("exitPanel");
		ExitPanel exit = dialog.AddComponent<ExitPanel>();
		Load();
		// Escape on the main panel opens the exit dialog and asks for the "gameexit" interstitial;
		// a second Escape closes it.
		Key(KeyCode.Escape);
		Assert.True(dialog.activeSelf);
		Assert.Equal("gameexit", Adunion4Unity.Instance.lastInterstitial);
		Key(KeyCode.Escape);
		Assert.False(dialog.activeSelf);
		Key(KeyCode.Escape);
		// The dialog's OnCancel closes it as well.
		exit.SendMessage("OnCancel");
		Assert.False(dialog.activeSelf);
		// With the main panel hidden, Escape leaves the dialog shut.
		P("m_MainPanel").SetActive(false);
		Key(KeyCode.Escape);
		Assert.False(dialog.activeSelf);
		dialog.SetActive(true);
		// OnExit asks the application to quit.
		exit.SendMessage("OnExit");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void J4_Links()
	{
		Menu();
		Load();
		// Each call records its own fixed address as the last URL opened, and MainToMoreGame opens
		// one too.
		ui.OpenHomePage();
		Assert.Equal("http://www.obvanex.com", Application.urlOpened);
		ui.RateUs();
		Assert.Equal("market://details?id=com.obvanex.motostriker", Application.urlOpened);
		ui.MainToMoreGame();
		Assert.Equal("http://apps.elderel.com/", Application.urlOpened);
	}

	[Fact]
	public void J5_StartRace()
	{
		Menu();
		Load();
		Host.Frame();
		P("m_CarPanel").SetActive(true);
		ui.OnRaceStart();
		// Without the tutorial done, starting a race requests the "teach" scene, hides the car
		// panel, shows loading and hides the banner.
		Assert.Equal("teach", Application.levelRequested);
		Assert.Equal(new[] { false, true }, On(P("m_CarPanel"), P("m_LoadingPanel")));
		Assert.False(Adunion4Unity.Instance.bannerShown);
		data.IsTutorialComplete = true;
		// With the tutorial done the race scene is index 1 in the default mode and 2 with GameMode
		// 1.
		ui.OnRaceStart();
		Assert.Equal(1, Application.levelRequested);
		data.GameMode = 1;
		ui.OnRaceStart();
		Assert.Equal(2, Application.levelRequested);
	}

	// 1 unlocked and tapped, 2 locked: labels and buttons at their tags.
	void Choose()
	{
		data.CurrentCoin = 50;
		// Model 1 is unlocked and tapped, so it becomes both the current and the highlighted
		// choice.
		unlock(1);
		Load();
		Tap(1);
		Assert.Equal(1, current());
		Assert.Equal(1, selected());
		Host.Frame();
		Assert.Equal("50", coins.text);
		// Only the chosen model's label shows, and only locked model 2 shows its unlock button.
		Assert.Equal(new[] { false, true, false }, On(labels));
		Assert.Equal(new[] { false, false, true }, On(buttons));
		// The label and the button are each placed at their tag's screen point.
		AtTag(labels[1], 1);
		AtTag(buttons[2], 2);
	}

	// Widget w shows at tag i's screen point.
	void AtTag(GameObject w, int i)
	{
		// Compares screen points from the scene camera and the orthographic UI camera; the squared
		// gap must round to 0 at 2 decimals.
		Vector3 d = cam3d.WorldToScreenPoint(tags[i].position) - UICamera.currentCamera.WorldToScreenPoint(w.transform.position);
		Assert.Equal(0, d.x * d.x + d.y * d.y, 2);
	}

	// Unlock button 2 (price 200) with 250 coins: cancel, then buy.
	void Buy()
	{
		data.CurrentCoin = 250;
		Load();
		Host.Frame();
		Assert.False(unlockPanel.activeSelf);
		// Clicking the button opens the confirm panel at price 200; OnCancel closes it with
		// nothing spent.
		Click(buttons[2].transform);
		Assert.True(unlockPanel.activeSelf);
		Assert.Equal("200", price.text);
		panel.SendMessage("OnCancel");
		Assert.False(unlockPanel.activeSelf);
		Click(buttons[2].transform);
		// OnUnlock takes 200 of the 250 coins and unlocks model 2, with no more-money dialog since
		// the coins sufficed.
		panel.SendMessage("OnUnlock");
		Assert.False(unlockPanel.activeSelf);
		Assert.Equal(50, data.CurrentCoin);
		Assert.True(unlocked(2));
		Assert.False(more.dialog.activeSelf);
		// The unlock button disappears only on the next frame.
		Host.Frame();
		Assert.False(buttons[2].activeSelf);
	}

	[Fact]
	public void J6_CharacterChoice() { Characters(); Choose(); }

	[Fact]
	public void J7_CharacterUnlock() { Characters(); Buy(); }

	[Fact]
	public void J8_CarChoice() { Cars(); Choose(); }

	[Fact]
	public void J9_CarUnlock() { Cars(); Buy(); }

	[Fact]
	public void J10_ChallengeList()
	{
		Menu();
		ChallengePanel list = P("m_ChanllengePanel").AddComponent<ChallengePanel>();
		list.coinLabel = Add<UILabel>("coins");
		MissionItem open = Mission(0, 0), shut = Mission(1, 200);
		// Level 0 has 2 stars and a best time of 3725 s, shown below as the silver star and
		// "01:02:05".
		data.SetLevelStar(0, 2);
		data.SetLevelBestTime(0, 3725);
		data.CurrentCoin = 250;
		Load();
		ui.MainToChallenge();
		Host.Frame();
		Assert.Equal("250", list.coinLabel.text);
		Assert.Equal(new[] { true, false, false, true, false }, Shown(open));
		Assert.Equal("01:02:05", open.bestTimeLabel.text);
		// Locked level 1 shows only its unlock button, no time and its 200 price.
		Assert.Equal(new[] { false, true, false, false, false }, Shown(shut));
		Assert.Equal("--:--:--", shut.bestTimeLabel.text);
		Assert.Equal("200", shut.priceLabel.text);
		// Unlock spends 200 of 250 and swaps the unlock button for play.
		shut.Unlock();
		Assert.Equal(50, data.CurrentCoin);
		Assert.Equal(new[] { true, false }, On(shut.playButton, shut.unlockButton));
		// Playing stores the level as the challenge level, sets GameMode 1 and moves on to rider
		// choice with the MainToCharacter clip.
		shut.OnPlay();
		Assert.Equal(1, data.CurrentChallenageLevel);
		Assert.Equal(1, data.GameMode);
		Assert.Equal(new[] { false, true }, On(P("m_ChanllengePanel"), P("m_CharacterPanel")));
		Assert.True(camAnim.IsPlaying("MainToCharacter"));
	}

	[Fact]
	public void J11_Options()
	{
		OptionPanel option = Add<OptionPanel>("option");
		UISlider slider = option.slider = Add<UISlider>("slider", option.gameObject);
		// Wiring OnSliderChange to the slider makes each new value write Data.Volumn and the
		// listener volume.
		slider.onChange.Add(new EventDelegate(option, "OnSliderChange"));
		data.Volumn = 0.3f;
		Load();
		// On load the slider and the listener take the saved 0.3.
		Assert.Equal(0.3f, slider.value);
		Assert.Equal(0.3f, AudioListener.volume);
		slider.value = 0.8f;
		Assert.Equal(0.8f, data.Volumn);
		Assert.Equal(0.8f, AudioListener.volume);
	}

	[Fact]
	public void J12_Stats()
	{
		StatPanel stat = Add<StatPanel>("stat");
		UILabel[] l = { stat.maxScoreLabel = Add<UILabel>("a"), stat.maxDistanceLabel = Add<UILabel>("b"),
			stat.totalDistanceLabel = Add<UILabel>("c"), stat.destroyCarLabel = Add<UILabel>("d") };
		data.MaxScore = 900;
		data.MaxDistance = 800;
		data.TotalDistance = 7000;
		data.DestroyCar = 12;
		Load();
		// Each stat is shown as its whole number.
		Assert.Equal(new[] { "900", "800", "7000", "12" }, Array.ConvertAll(l, x => x.text));
	}

	[Fact]
	public void J13_Dialogs()
	{
		More();
		AdRemovePanel ad = Add<AdRemovePanel>("adremove");
		ad.dialog = Obj("addialog", ad.gameObject);
		ad.dialog.SetActive(false);
		Load();
		Assert.False(more.dialog.activeSelf);
		// Both dialog panels are checked the same way.
		foreach (var (p, d) in new (Component, GameObject)[] { (more, more.dialog), (ad, ad.dialog) })
		{
			// ShowDialog shows the dialog, which hides itself between 2.9 and 3.1 s later.
			p.SendMessage("ShowDialog");
			Host.Run(2.9f);
			Assert.True(d.activeSelf);
			Host.Run(0.2f);
			Assert.False(d.activeSelf);
			p.SendMessage("ShowDialog");
			Host.Run(1f);
			// OnClose hides it at once. A new showing is still up 2.5 s later, past the moment the
			// closed one would have hidden it.
			p.SendMessage("OnClose");
			Assert.False(d.activeSelf);
			p.SendMessage("ShowDialog");
			Host.Run(2.5f);
			Assert.True(d.activeSelf);
		}
	}

	// Rules. 0 a rider, 1 a car, 2 a level: price 200 against 30 coins.
	[Theory, InlineData(0), InlineData(1), InlineData(2)]
	public void TooFewCoins_NothingTaken_MoreMoneyShown(int what)
	{
		MissionItem level = null;
		// Cases 0 and 1 use the picker's button 2; case 2 uses the challenge list's locked level
		// 1. All three are priced 200.
		if (what == 0) Characters();
		else if (what == 1) Cars();
		else
		{
			Menu();
			More();
			level = Mission(1, 200);
			unlocked = data.GetLevelUnlocked;
		}
		data.CurrentCoin = 30;
		Load();
		// A level unlocks directly, while a model goes through its confirm panel, which must close
		// even when the purchase fails.
		if (level != null) level.Unlock();
		else
		{
			Click(buttons[2].transform);
			panel.SendMessage("OnUnlock");
			Assert.False(unlockPanel.activeSelf);
		}
		// With 30 coins against 200, nothing is taken, nothing unlocks and the more-money dialog
		// opens.
		Assert.Equal(30, data.CurrentCoin);
		Assert.False(unlocked(what == 2 ? 1 : 2));
		Assert.True(more.dialog.activeSelf);
	}

	[Theory, InlineData(false), InlineData(true)]
	public void LockedTap_HighlightsButDoesNotChoose(bool car)
	{
		if (car) Cars(); else Characters();
		Load();
		// Tapping locked model 2 highlights it but keeps the current choice at 0.
		Tap(2);
		Assert.Equal(2, selected());
		Assert.Equal(0, current());
	}

	// Neither the menu's list nor the race's plays a locked level.
	[Fact]
	public void OnPlay_LockedLevel_DoesNothing()
	{
		Menu();
		MissionItem shut = Mission(1, 200);
		// The race list's item sits among the assets, outside the menu's panels.
		var inRace = Add<FixedRaceMissionItem>("inRace", assets);
		inRace.levelIndex = 1;
		Load();
		ui.MainToChallenge();
		shut.OnPlay();
		inRace.OnPlay();
		// Level 1 was never unlocked, so neither OnPlay stores a level, changes GameMode, leaves
		// the list or plays a clip.
		Assert.Equal(0, data.CurrentChallenageLevel);
		Assert.Equal(0, data.GameMode);
		Assert.Equal(new[] { true, false }, On(P("m_ChanllengePanel"), P("m_CharacterPanel")));
		Assert.False(camAnim.isPlaying);
	}

	// A launch makes Data.Self anew, which counts it: the first shows "gamestart" once, the next none.
	[Fact]
	public void GameStartInterstitial_FirstLaunchOnly()
	{
		// Setting the private static field to null forces the next Data.Self to build a new
		// instance.
		FieldInfo self = typeof(Data).GetField("self", BindingFlags.NonPublic | BindingFlags.Static);
		Menu();
		data.AppOpenTime = 0;
		self.SetValue(null, null);
		Load();
		Host.Frame();
		// The first rebuild's QuestAds shows "gamestart"; after the second rebuild nothing more is
		// shown, so the count stays at 1.
		ui.QuestAds();
		self.SetValue(null, null);
		ui.QuestAds();
		Assert.Equal(1, Adunion4Unity.Instance.interstitialCount);
		Assert.Equal("gamestart", Adunion4Unity.Instance.lastInterstitial);
	}
}
