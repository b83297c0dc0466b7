/*
 * Tests the endless race and the mechanics shared by all races through RaceScene's builders. These
 * cover the start and countdown, riding input, the follow camera and road laying. They also cover
 * traffic, crashes, wall scrapes, pickups, the HUD, pause, failure and resurrection, triggers, the
 * pool and road choice. Each test builds only the parts it needs, loads, and advances Host's clock
 * or frames with keys, touches or axes set. It checks the bike's state, its attributes through A,
 * Data through D, and where objects ended up, found with the At raycast.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests : RaceScene
{
	[Fact]
	public void J14_RaceStart()
	{
		// Car and character 1 are chosen, so the manager must activate players[1], the bike, and
		// leave bike0 off.
		D.CurrentCar = D.CurrentCharacter = 1;
		var other = Obj("bike0");
		other.SetActive(false);
		Bike().gameObject.SetActive(false);
		bike.m_CarIndex = 1;
		var rider = bike.m_CharacterUtil = Add<CharacterUtils>("rider", bike.gameObject);
		rider.m_CharacterAnimations = new[] { rider.gameObject.AddComponent<Animation>() };
		Add<RaceSceneManager>("manager").players = new[] { other, bike.gameObject };
		UI();
		Load();
		Host.Broadcast("OnLevelWasLoaded", 1);
		Host.Frame();
		// Loading sets the static self to this bike, turns on endless mode and starts the rider's
		// riding clip.
		Assert.True(MotorbikeSimu.self == bike && bike.endlessMode && !On(other) && rider.animation.IsPlaying("ani_man_moto02"));
		var cam = Camera3.self.animation;
		// For each of 3, 2 and 1 the countdown sprite and the camera clip match the number, and
		// only the message after 1 sets running.
		foreach (char n in "321")
		{
			Assert.Equal("UI_" + n, ui.m_CountdownSprite.spriteName);
			Assert.True(cam.IsPlaying("Camera " + n));
			cam.SendMessage("Camera" + n + "Over");
			Assert.Equal(n == '1', bike.m_GameState == GameState.running);
			Host.Run(1);
		}
		// Once the countdown ends, the camera clip stops and the running panel replaces the
		// countdown panel.
		Host.Run(0.1f);
		Assert.True(!cam.isPlaying && On(ui.m_RunningPanel) && !On(ui.m_CountdownPanel));
	}

	[Fact]
	public void J15_Riding()
	{
		Bike(200).normalSound = bike.gameObject.AddComponent<AudioSource>();
		var fire = Add<AccelerateFireController>("fire", bike.gameObject).gameObject.AddComponent<Renderer>();
		// A wide slab tilted 10 degrees and lowered 20 is the only ground the bike's mask accepts.
		var slope = Add<Collider>("slope");
		slope.gameObject.layer = 11;
		slope.size = new Vector3(50, 1, 500);
		slope.transform.position = Vector3.up * -20;
		slope.transform.rotation = Quaternion.Euler(-10, 0, 0);
		bike.groundLayerMask = 1 << 11;
		Ride();
		// Half a second of touch, then half a second with J held.
		Input.touches = new Touch[1];
		Host.Run(0.5f);
		Input.touches = new Touch[0];
		Input.keys.Add(KeyCode.J);
		Host.Run(0.5f);
		// After this input the energy sits near 10, the engine pitch is raised, the fire is on and
		// the score equals the distance.
		Assert.Equal(10, A.energy, 1);
		Assert.True(bike.normalSound.pitch > 1.5f && fire.enabled && A.distance > 10 && A.score == A.distance);
		// The model's pitch of 350 degrees is -10, matching the slope's tilt.
		Assert.Equal(350, bike.motorModel.localEulerAngles.x, 0);
		Input.keys.Clear();
		// With K held the bike moves 0.4 in one frame and the fire goes off.
		Input.keys.Add(KeyCode.K);
		Host.Run(0.5f);
		var p = bike.transform.position;
		Host.Frame();
		Assert.Equal(0.4f, (bike.transform.position - p).magnitude, 3);
		Assert.False(fire.enabled);
		// A full right axis turns the bike so it heads partly along +x.
		Input.axes["Horizontal"] = 1;
		Host.Run(0.5f);
		Assert.True(bike.transform.forward.x > 0.1f);
	}

	[Fact]
	public void J16_Camera()
	{
		// Height 3 and distance 2 put the settled camera at y 3 and z -2, behind the bike at the
		// origin.
		Bike().cameraAttribute = new CameraAttribute { height = 3, distance = 2, heightDamping = 5 };
		var cam = Add<smoothfollow>("camera");
		cam.follow = true;
		Load();
		Host.Run(5);
		var c = cam.transform.position;
		Assert.Equal(3, c.y, 1);
		Assert.Equal(-2, c.z, 1);
		bike.transform.position = Vector3.right * 50;
		// ResetCamera jumps straight to the offset point, without damping.
		cam.ResetCamera();
		Assert.True(Vector3.Distance(new Vector3(50, 3, -2), cam.transform.position) < 0.1f);
		// CountDownOver on the camera starts the race.
		cam.SendMessage("CountDownOver");
		Is(GameState.running);
		// Running, it follows on.
		bike.transform.position = Vector3.zero;
		Host.Run(5);
		Assert.Equal(0, cam.transform.position.x, 1);
	}

	[Fact]
	public void J17_EndlessRoad()
	{
		// A set seed makes the random road choice repeat from run to run.
		Random.seed = 5;
		Bike();
		var car = Car("car", false);
		var map = Map(Road("roadA"), Road("roadB"));
		// The start point is turned 90 degrees, yet the first road must start exactly at its
		// position.
		map.startPoint.rotation = Quaternion.Euler(0, 90, 0);
		var s1 = map.frontSplineController;
		Ride();
		// The front spline leads on to the first road laid, and the car is put on that road.
		s1 = s1.nextSplineController;
		car.SetSplineControllerAndSpeed(s1, 10, 0, 0);
		RoadUtil r1 = s1.transform.parent.GetComponent<RoadUtil>(), r2 = map.frontRoad.GetComponent<RoadUtil>();
		// Two different roads are chained: the second starts where the first ends, and their
		// splines link.
		Assert.Same(r2.m_SplineController, s1.nextSplineController);
		Assert.NotEqual(r1.name, r2.name);
		Assert.Equal(map.startPoint.position, r1.m_start.position);
		Assert.Equal(r1.m_end.position, r2.m_start.position);
		void End(RoadUtil r) => Enter(r.GetComponentInChildren<StreetEndTrigger>());
		// Reaching r1's end lays one more road; a second pass through the same end lays nothing.
		End(r1);
		var r3 = map.frontRoad;
		End(r1);
		Assert.Same(r3, map.frontRoad);
		// Reaching r2's end lays another road and returns r1 and the car to the pool.
		End(r2);
		Assert.NotSame(r3, map.frontRoad);
		Assert.True(r1.transform.parent == pool.transform && car.transform.parent == pool.transform);
		// Handed out again, r1 lays the next road once more.
		for (int i = 0; i < 9 && map.frontRoad != r1.gameObject; i++) End(map.frontRoad.GetComponent<RoadUtil>());
		// At most nine more ends bring r1 back as the front road.
		Assert.Same(r1.gameObject, map.frontRoad);
		End(r1);
		Assert.NotSame(r1.gameObject, map.frontRoad);
	}

	[Fact]
	public void J18_Traffic()
	{
		// A set seed makes the random car choice repeat.
		Random.seed = 6;
		Bike();
		var cm = Compete(Car("car0", true).gameObject, Car("car1", true).gameObject);
		var s1 = Map(Road("road", true)).frontSplineController;
		Ride();
		s1 = s1.nextSplineController;
		// The traffic spots put cars 5 to the left of node 0 and 5 to the right of node 990; At
		// finds a different car at each.
		var p = s1.GetPointByIndex(0) - Vector3.right * 5;
		GameObject a = At(p), b = At(s1.GetPointByIndex(990) + Vector3.right * 5);
		Assert.NotEqual(a.name, b.name);
		Input.keys.Add(KeyCode.J);
		// Holding J for 1 s sets the shared traffic speed to about 20.
		Host.Run(1);
		Assert.Equal(20, cm.obstacleCarSpeed, 1);
		// A car keeps about the shared speed, now 20 to 25.
		var z = a.transform.position.z;
		Host.Run(0.5f);
		// Moving 10 in 0.5 s is that speed of 20.
		Assert.Equal(10, a.transform.position.z - z, 0);
		// The car placed at node 990 has moved on to the next road's spline.
		Assert.Same(s1.nextSplineController, b.GetComponent<ObstacleController>().m_SplineController);
		Input.keys.Clear();
		// Releasing J leaves the shared speed at 20.
		Host.Run(0.5f);
		Assert.Equal(20, cm.obstacleCarSpeed, 1);
	}

	[Fact]
	public void J19_Crashes()
	{
		Bike();
		var car = Car("car0", false);
		var side = Add<Car13Trigger>("side", car.gameObject);
		side.obstacleController = car;
		var block = Ui<BlockController>("block");
		block.gameObject.AddComponent<Collider>();
		block.gameObject.AddComponent<ExplosionForceController>().explosionForceObject = Compete().ObstacleExplosionPrefab;
		var rock = Add<FixedRaceObstacleController>("rock");
		var z = Vector3.forward;
		car.transform.position = z * 5;
		block.transform.position = z * 10;
		rock.transform.position = z * 15;
		Wreck("block");
		Wreck("rock");
		var sounds = Ui<SoundManager>("sounds");
		Pool();
		Ride();
		// Another car's touch leaves it whole.
		Enter(side, block.collider);
		Assert.True(On(car.gameObject));
		// The bike then hits the car through its side trigger and directly, and rams the block and
		// the rock.
		Enter(side);
		Enter(bike, car.collider);
		Enter(block);
		Enter(rock);
		// A contact at z 20 makes the block's explosion appear there.
		block.SendMessage("OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { point = z * 20 } } });
		// One car destroyed gives the crash sound, 100 score, 10 vital lost and one destroyed car
		// saved.
		Assert.True(sounds.carCrashSound.isPlaying && A.score == 100 && A.vital == 90 && D.DestroyCar == 1);
		Assert.False(On(car.gameObject) || On(rock.gameObject) || block.collider.enabled || On(block.blockObj));
		// Wrecks replace the car, block and rock at z 5, 10 and 15; with mask 4, the layer 2
		// explosions are found at the car and at the contact point.
		Eq("car0_dead block_dead rock_dead boom(Clone) boom(Clone)", At(z * 5).name, At(z * 10).name, At(z * 15).name, At(z * 5, 4).name, At(z * 20, 4).name);
	}

	[Fact]
	public void J20_Walls()
	{
		// The bike heads 45 degrees to the right when it scrapes a wall whose normal points along
		// -x.
		Bike(100).transform.rotation = Quaternion.Euler(0, 45, 0);
		var sparks = Sparks();
		Ride();
		var p = new Vector3(1, 0, 1);
		Scrape(p);
		// A scrape costs 1 vital and turns the bike away from the wall, below the forward.x of
		// about 0.71 it had at 45 degrees.
		Assert.Equal(99, A.vital, 3);
		Assert.True(bike.transform.forward.x < 0.6f);
		Assert.Equal(p, sparks.transform.position);
		// The sparks jump to the hit point, emit 5 particles and play a sound that stops within
		// 0.2 s.
		Assert.True(sparks.particleSystem.particleCount == 5 && sparks.audio.isPlaying);
		Host.Run(0.2f);
		Assert.False(sparks.audio.isPlaying);
	}

	[Fact]
	public void J21_CoinsAndRings()
	{
		Bike().transform.position = Vector3.forward * 3;
		var sounds = Ui<SoundManager>("sounds");
		var coin = Ui<CoinController>("coin");
		coin.gameObject.AddComponent<Collider>();
		coin.score = 50;
		var ring = Add<CircleController>("ring");
		Load();
		// The coin adds one coin to Data and to the run, its 50 score and the coin sound, then
		// disables its collider and hides its object.
		Enter(coin);
		Assert.Equal(1, D.CurrentCoin);
		Assert.True(A.score == 50 && A.coin == 1 && sounds.coinSound.isPlaying);
		Assert.False(coin.collider.enabled || On(coin.coinObj));
		Enter(ring);
		Host.Frame();
		// The ring plays its sound, shrinks below scale 1 and follows the bike's position.
		Assert.True(sounds.ringSound.isPlaying && ring.transform.localScale.x < 1);
		Assert.Equal(bike.transform.position, ring.transform.position);
	}

	[Fact]
	public void J22_HUD()
	{
		Bike();
		var hud = Ui<RunningPanel>("hud");
		var tutorial = Ui<TutorialRunningPanel>("tutorial");
		D.CurrentCoin = 7;
		Load();
		Host.Frame();
		// Score 12.7 and distance 5.2 show as 12 and 5, and vital 50 and energy 80 fill their bars
		// to 0.5 and 0.8.
		A.score = 12.7f;
		A.distance = 5.2f;
		A.vital = 50;
		A.energy = 80;
		Host.Frame();
		Eq("12 5 7", hud.scoreLabel.text, hud.distanceLabel.text, hud.coinLabel.text);
		Assert.Equal(0.5f, hud.m_VitalSprite.fillAmount);
		Assert.Equal(0.8f, tutorial.m_EnergySprite.fillAmount);
		// Energy 80 shows the warning on both HUDs and 79 hides it; the banner shows while the HUD
		// is active and goes when it is disabled.
		Assert.True(On(hud.warnObject) && On(tutorial.warnObject) && Adunion4Unity.Instance.bannerShown);
		A.energy = 79;
		Host.Frame();
		Assert.False(On(hud.warnObject));
		hud.gameObject.SetActive(false);
		Assert.False(Adunion4Unity.Instance.bannerShown);
	}

	[Fact]
	public void J23_Pause()
	{
		Bike();
		UI();
		Fill(ui.m_RunningPanel.AddComponent<RunningPanel>());
		var pause = Fill(ui.m_PausePanel.AddComponent<PausePanel>());
		var sound = ui.gameObject.AddComponent<AudioSource>();
		ui.gameObject.AddComponent<SoundController>();
		Ride();
		A.score = 42;
		// Escape pauses within 0.04 s: time stops, the sound mutes and the running panel hides,
		// while the pause panel shows the score.
		Input.keysDown.Add(KeyCode.Escape);
		Host.Run(0.04f);
		Assert.True(Time.timeScale == 0 && sound.volume == 0 && !On(ui.m_RunningPanel));
		Assert.Equal("SCORE   42", pause.scoreLabel.text);
		// The confirm panel opens and closes, and BackToMainScene requests the menu.
		Press(pause, "ShowConfirm");
		Assert.True(On(pause.confirmPanel));
		Press(pause, "HideConfirm");
		Assert.False(On(pause.confirmPanel));
		ToMenu(pause);
		// Resume restores time and sound, closes the pause panel and goes back through the
		// countdown.
		Press(pause, "Resume");
		Assert.True(Time.timeScale == 1 && sound.volume == 1 && !On(ui.m_PausePanel));
		Is(GameState.countdown);
	}

	[Fact]
	public void J24_FailAndResurrect()
	{
		Bike(100).transform.position = new Vector3(3, 0, 20);
		UI();
		var fail = Fill(ui.m_FailPanel.AddComponent<FailPanel>());
		var car = Car("car", false).collider;
		Compete();
		Pool();
		Ride();
		A.score = 123.4f;
		A.distance = 56.7f;
		A.vital = 10;
		// With vital 10 the car crash kills the bike; 6 s later the fail panel offers resurrection
		// at a price of 10.
		Enter(bike, car);
		Host.Run(6);
		Assert.True(On(ui.m_FailPanel) && On(fail.resurrectWindow));
		// The score label drops the fraction of 123.4, while 56.7 shows as 57.
		Eq("123 57 10", fail.scoreLabel.text, fail.distanceLabel.text, fail.resurrectCoinLabel.text);
		// About 4 s later the resurrect window gives way to the stats window.
		Host.Run(4.1f);
		Assert.True(On(fail.statsWindow) && !On(fail.resurrectWindow));
		ToMenu(fail);
		// The saved records keep 123 and 56, fractions dropped, and the total distance equals this
		// run's.
		Eq("123 56 56", D.MaxScore, D.MaxDistance, D.TotalDistance);
		D.CurrentCoin = 10;
		// Resurrecting with exactly 10 coins spends them all and raises resurrectCount to 2. The
		// bike shows again with full vital and 3 s of invincibility, back on the road's centre at
		// x 0, and the countdown restarts.
		Press(fail, "Resurrect");
		Assert.True(D.CurrentCoin == 0 && A.resurrectCount == 2 && A.vital == 100);
		Assert.True(On(bike.gameObject) && bike.invincibleTime == 3);
		Assert.Equal(0, bike.transform.position.x, 2);
		Is(GameState.countdown);
		Assert.False(On(ui.m_FailPanel));
	}

	[Fact]
	public void J25_StartRoadAndStage()
	{
		Bike();
		var start = Add<StartRoadManager>("startRoad");
		start.startRoad = Obj("road");
		var trigger = Add<StartTrigger>("startTrigger");
		var stage = Add<StageTrigger>("stage");
		Ride();
		// The start trigger hides the start road between 4.9 and 5.1 s after entry.
		Enter(trigger);
		Host.Run(4.9f);
		Assert.True(On(start.startRoad));
		Host.Run(0.2f);
		Assert.False(On(start.startRoad));
		// Airborne inside the stage, the bike keeps its height; after the stage's exit message it
		// falls more than 0.5 in 0.5 s.
		bike.GetComponent<CharacterController>().isGrounded = false;
		Enter(stage);
		float y = bike.transform.position.y;
		Host.Run(0.5f);
		Assert.Equal(y, bike.transform.position.y);
		stage.SendMessage("OnTriggerExit");
		Host.Run(0.5f);
		Assert.True(bike.transform.position.y < y - 0.5f);
	}

	[Fact]
	public void J26_SplineSwitch()
	{
		Bike();
		SplineController road = Spline(scene, 50), other = Spline(scene, 50);
		var trigger = Add<SplineTrigger>("trigger");
		trigger.m_SplineController = road;
		var body = Add<Collider>("body", bike.gameObject);
		body.gameObject.layer = 8;
		var boss = Add<BossAI>("boss");
		boss.gameObject.layer = 10;
		boss.gameObject.AddComponent<Collider>();
		Load();
		boss.SetSplineControllerAndSpeed(other, 10, 0, 0);
		// The bike's own collider does not switch roads. The body collider on layer 8 does, and so
		// does the boss on layer 10, which moves from the other spline onto this one.
		Enter(trigger);
		Assert.Null(bike.currentRoadSplineController);
		Enter(trigger, body);
		Assert.Same(road, bike.currentRoadSplineController);
		Enter(trigger, boss.collider);
		Assert.Same(road, boss.m_SplineController);
	}

	[Fact]
	public void J27_PoolAndRecycle()
	{
		Bike();
		// fx is a pool prefab that recycles itself 1 s after being shown; smoke is a scene object
		// set to destroy itself.
		var fx = Prefab("fx").AddComponent<RecycleController>();
		fx.autoRecycle = true;
		fx.recycleTime = 1;
		var smoke = Add<RecycleController>("smoke");
		smoke.autoDestroy = true;
		smoke.recycleTime = 1;
		Pool();
		Load();
		var a = pool.getObject("fx");
		a.SetActive(true);
		// Between 0.9 and 1.1 s, fx returns under the pool and is handed out again by the next
		// getObject.
		Host.Run(0.9f);
		Assert.True(On(a));
		Host.Run(0.2f);
		Assert.Same(pool.transform, a.transform.parent);
		Assert.Same(a, pool.getObject("fx"));
		// smoke keeps its own active flag yet is no longer active in the hierarchy.
		Assert.True(On(smoke.gameObject) && !smoke.gameObject.activeInHierarchy);
	}

	[Fact]
	public void Crash_AcceleratingOrInvincible_CostsNoVital()
	{
		Bike();
		var car = Car("car", false).collider;
		Ride();
		// A crash while J is held and another while invincible both destroy a car but cost no
		// vital.
		Input.keys.Add(KeyCode.J);
		Host.Frame();
		Enter(bike, car);
		Input.keys.Clear();
		Host.Frame();
		bike.invincibleTime = 1;
		Enter(bike, car);
		Assert.Equal(2, D.DestroyCar);
		Assert.Equal(100, A.vital);
	}

	[Fact]
	public void RunEnds_WhenVitalOrEnergyRunsOut()
	{
		Bike(400);
		UI();
		Compete();
		Pool();
		Sparks();
		Ride();
		void Ended()
		{
			var p = bike.transform.position;
			// An ended run has the pause state, the bike hidden, the moto wreck at its place and
			// the rider wreck 2 to the right; the fail panel follows within 0.06 s.
			Eq("pause False moto_dead rider_dead", bike.m_GameState, On(bike.gameObject), At(p).name, At(p + Vector3.right * 2).name);
			Host.Run(0.06f);
			Assert.True(On(ui.m_FailPanel));
		}
		// With vital 0.5, a scrape's cost of 1 ends the run.
		A.vital = 0.5f;
		Scrape(Vector3.zero);
		Ended();
		// After resurrection and the 3.1 s countdown, holding J for 10.1 s runs the energy out and
		// ends the run again.
		bike.Resurrect();
		ui.Resurrect();
		Host.Run(3.1f);
		Assert.False(On(ui.m_FailPanel));
		Input.keys.Add(KeyCode.J);
		Host.Run(10.1f);
		Ended();
	}

	[Fact]
	public void Resurrect_WithTooFewCoins_ShowsMoreMoney()
	{
		Bike();
		var more = Ui<MoreMoneyPanel>("more");
		var fail = Ui<FailPanel>("fail");
		D.CurrentCoin = 9;
		Ride();
		Press(fail, "Resurrect");
		// 9 coins are short of the resurrect price. The more-money dialog opens, nothing is spent,
		// resurrectCount stays 1 and no invincibility is given.
		Assert.True(On(more.dialog) && D.CurrentCoin == 9 && A.resurrectCount == 1 && bike.invincibleTime <= 0);
	}

	[Fact]
	public void RoadManager_NoRepeatUntilMarksCleared()
	{
		var roads = Add<RoadManager>("roads");
		roads.roads = new[] { Obj("0"), Obj("1"), Obj("2"), Obj("3"), Obj("4"), Obj("5") };
		Load();
		for (int round = 0; round < 10; round++)
		{
			var picks = new List<NewRoadInfo>();
			// Each round picks four roads out of six; all four must differ, and afterwards no used
			// mark remains set.
			for (int i = 0; i < 4; i++) roads.generateNextRoad(picks);
			Assert.Equal(4, picks.Select(info => info.Tag).Distinct().Count());
			Assert.DoesNotContain(true, roads.usedSign);
		}
	}

	[Fact]
	public void Pool_UnknownEmptyAndPaused()
	{
		Bike();
		var fx = Prefab("fx").AddComponent<RecycleController>();
		fx.autoRecycle = true;
		Pool();
		Ride();
		// An unknown name gives null.
		Assert.Null(pool.getObject("smoke"));
		// While the first fx is still out, a second request makes a new inactive copy named "fx".
		GameObject a = pool.getObject("fx"), b = pool.getObject("fx");
		Assert.NotSame(a, b);
		Assert.False(b.name != "fx" || On(b));
		// With the game paused, an active fx is not recycled after 1 s.
		bike.m_GameState = GameState.pause;
		b.SetActive(true);
		Host.Run(1);
		Assert.True(On(b));
	}
}
