// The start: one endless race (level 1), played by the host as Unity would play it. It builds what
// the level's scene holds, with empty objects in place of art, sends OnLevelWasLoaded(1), then runs
// frames of 1/50 s with J held until the engine overheats and the fail panel shows.
using System;
using System.Collections.Generic;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Each host frame advances 0.02 s, so 50 frames make one second; the loop below counts seconds
	/// as frame / 50 and stops after 40 * 50 = 2000 frames at most.
	/// </summary>
	const float Step = 0.02f;
	/// <summary>
	/// Looked up once and used twice: as the layer of each road object and, shifted as 1 &lt;&lt;
	/// RoadLayer, as the bike's ground mask.
	/// </summary>
	static readonly int RoadLayer = LayerMask.NameToLayer("Road");
	static GameObject scene, assets;

	/// <summary>
	/// Creates a named child of parent, z units along the parent's local z axis; parent must not be
	/// null, as its transform is read at once.
	/// </summary>
	static GameObject Make(string name, GameObject parent, float z = 0f)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(0f, 0f, z);
		return go;
	}

	static T Add<T>(string name, GameObject parent, float z = 0f) where T : Component
	{
		return Make(name, parent, z).AddComponent<T>();
	}

	/// <summary>
	/// A box of the given size around center, both in the object's local space; the car, the bike's
	/// body and each road and trigger get one through here.
	/// </summary>
	static Collider Box(GameObject go, Vector3 size, Vector3 center)
	{
		Collider box = go.AddComponent<Collider>();
		box.size = size;
		box.center = center;
		return box;
	}

	/// <summary>
	/// A box across the road at z, 10 high and 2 deep, 20 wide unless given (the coin's is 2).
	/// SendTriggers raycasts with mask 1, so a trigger is found only while its object is on layer
	/// 0.
	/// </summary>
	static GameObject Trigger(string name, GameObject parent, float z, float width = 20f)
	{
		GameObject go = Make(name, parent, z);
		Box(go, new Vector3(width, 10f, 2f), Vector3.zero);
		return go;
	}

	// A straight road along z, with its ground box, spline, traffic spots and triggers.
	static GameObject Road(string name, GameObject parent, float length, out SplineController spline)
	{
		GameObject road = Make(name, parent);
		road.layer = RoadLayer;
		// The ground box has its top at y 0 and spans the whole road: for length 100 the center
		// (0, -0.5, 50) and size (20, 1, 100) cover z 0 to 100.
		Box(road, new Vector3(20f, 1f, length), new Vector3(0f, -0.5f, length / 2f));
		spline = Add<SplineController>("spline", road);
		spline.AutoClose = false;
		spline.m_Length = length;
		spline.m_Speed = 10f;
		// Five pivots, pivot01 to pivot05, a quarter of the length apart: for 100 they sit at z 0,
		// 25, 50, 75 and 100.
		for (int i = 0; i <= 4; i++) spline.mTransforms.Add(Make("pivot0" + (i + 1), spline.gameObject, length * i / 4f).transform);
		return road;
	}

	/// <summary>
	/// Built under the inactive Assets object, so this road and all its behaviours stay off; it is
	/// used only as the entry of the pool's prefabs and the road manager's roads.
	/// </summary>
	static GameObject RoadPrefab()
	{
		SplineController spline;
		GameObject road = Road("Road", assets, 100f, out spline);
		RoadUtil util = road.AddComponent<RoadUtil>();
		util.m_start = Make("start", road).transform;
		util.m_end = Make("end", road, 100f).transform;
		util.m_SplineController = spline;
		GameObject traffic = Make("traffic", road);
		for (int i = 0; i < 2; i++)
		{
			ObstacleSpot spot = Add<ObstacleSpot>("spot", traffic);
			spot.m_SplineController = spline;
			// Two spots on opposite sides: index 200 with shift -6, then index 700 with shift 6.
			spot.index = 200 + 500 * i;
			spot.shift = i == 0 ? -6f : 6f;
		}
		util.strategyObjs.Add(traffic);
		StreetUtil street = road.AddComponent<StreetUtil>();
		street.myRoadUtil = util;
		street.end = util.m_end;
		street.showObstacle = true;
		// Along the 100-unit road: the spline trigger at z 2, the coin at z 30 and the street end
		// at z 60.
		Trigger("spline trigger", road, 2f).AddComponent<SplineTrigger>().m_SplineController = spline;
		Trigger("street end", road, 60f).AddComponent<StreetEndTrigger>();
		CoinController coin = Trigger("coin", road, 30f, 2f).AddComponent<CoinController>();
		coin.coinObj = Make("coin model", coin.gameObject);
		coin.score = 50f;
		return road;
	}

	static UILabel Label(GameObject panel, string name) { return Add<UILabel>(name, panel); }

	static GameObject Panel(string name, GameObject parent)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<UIPanel>();
		go.SetActive(false);
		return go;
	}

	static void Main()
	{
		// Scene and assets start inactive, so no behaviour below them wakes while references are
		// still being set; only the scene is turned on later, and the assets stay off.
		scene = new GameObject("Level 1");
		scene.SetActive(false);
		assets = new GameObject("Assets");
		assets.SetActive(false);
		GameObject car = Make("Car", assets);
		car.AddComponent<ObstacleController>();
		Box(car, new Vector3(2f, 2f, 4f), Vector3.zero);
		GameObject carWreck = Make("Car_dead", assets), riderWreck = Make("Rider_dead", assets), bikeWreck = Make("Bike_dead", assets);
		GameObject road = RoadPrefab();

		// The start road, and the map laid from its end.
		SplineController startSpline;
		GameObject startRoad = Road("start road", scene, 100f, out startSpline);
		Trigger("start trigger", startRoad, 5f).AddComponent<StartTrigger>();
		Add<StartRoadManager>("start road manager", scene).startRoad = startRoad;
		ObjectPool pool = Add<ObjectPool>("pool", scene);
		pool.prefabs.AddRange(new[] { road, car, carWreck, riderWreck, bikeWreck });
		Add<RoadManager>("road manager", scene).roads = new[] { road };
		MapManager map = Add<MapManager>("map", scene);
		// At z 100, the far end of the 100-unit start road.
		map.startPoint = Make("start point", scene, 100f).transform;
		map.frontSplineController = startSpline;
		CompeteManager compete = Add<CompeteManager>("compete", scene);
		compete.ObstacleCars = new[] { car };
		compete.deadCharacters = new[] { riderWreck };
		compete.deadCars = new[] { bikeWreck };

		// The player's bike, off until the level is loaded.
		GameObject bike = Make("Bike", scene);
		bike.layer = LayerMask.NameToLayer("Player");
		// Stays off after the scene is activated, so none of the bike's behaviours wake with it;
		// Broadcast below reaches only live behaviours, so these get no OnLevelWasLoaded.
		bike.SetActive(false);
		// Set by hand: CharacterController.Move here only shifts the position and never updates
		// isGrounded.
		bike.AddComponent<CharacterController>().isGrounded = true;
		// A unit cube child on the Player layer; SendTriggers sweeps its position and passes it as
		// the OnTriggerEnter argument.
		Collider body = Box(Make("body", bike), Vector3.one, Vector3.zero);
		body.gameObject.layer = bike.layer;
		body.gameObject.AddComponent<PlayerTrigger>();
		MotorbikeSimu simu = bike.AddComponent<MotorbikeSimu>();
		simu.motorModel = Make("motor model", bike).transform;
		simu.startSplineObject = startSpline.gameObject;
		simu.gravity = -20f;
		simu.enginePower = 4f;
		simu.topSpeed = 20f;
		simu.topAccelerateSpeed = 10f;
		simu.groundLayerMask = 1 << RoadLayer;
		simu.collideLayer = 1 << LayerMask.NameToLayer("Obstacle");
		simu.normalSound = bike.AddComponent<AudioSource>();
		simu.cameraAttribute.height = 3f;
		simu.cameraAttribute.distance = 1f;
		simu.cameraAttribute.heightDamping = 2f;
		simu.cameraAttribute.lookRelativePosition = new Vector3(0f, 1f, 5f);
		CharacterUtils rider = Add<CharacterUtils>("rider", bike);
		rider.m_CarModel = simu.motorModel;
		rider.m_CharacterAnimations = new[] { Add<Animation>("man", rider.gameObject), Add<Animation>("woman", rider.gameObject) };
		rider.m_CharacterModels = new GameObject[8];
		for (int i = 0; i < 8; i++) rider.m_CharacterModels[i] = Make("rider model " + i, rider.gameObject);
		simu.m_CharacterUtil = rider;
		bike.AddComponent<RaceEnd>().endCamera = Make("end camera", scene);
		Add<RaceSceneManager>("race scene manager", scene).players = new[] { bike };

		// Cameras, sound and effects.
		GameObject intro = Make("Camera3", scene);
		intro.AddComponent<Animation>();
		intro.AddComponent<Camera3>();
		smoothfollow follow = Add<smoothfollow>("follow camera", scene);
		follow.gameObject.AddComponent<Camera>();
		follow.follow = true;
		follow.relativePositionDamping = 5f;
		UICamera.currentCamera = Add<Camera>("ui camera", scene);
		UICamera.currentCamera.orthographic = true;
		SoundManager sound = Add<SoundManager>("sound", scene);
		sound.coinSound = Add<AudioSource>("coin sound", sound.gameObject);
		sound.ringSound = Add<AudioSource>("ring sound", sound.gameObject);
		sound.carCrashSound = Add<AudioSource>("crash sound", sound.gameObject);
		GameObject spark = Make("spark", scene);
		spark.AddComponent<AudioSource>();
		spark.AddComponent<ParticleSystem>();
		spark.AddComponent<SparkParticle>();

		// The race UI.
		RaceUIManager ui = Add<RaceUIManager>("race ui", scene);
		GameObject runningObj = Panel("running panel", ui.gameObject);
		RunningPanel running = runningObj.AddComponent<RunningPanel>();
		running.scoreLabel = Label(runningObj, "score");
		running.distanceLabel = Label(runningObj, "distance");
		running.coinLabel = Label(runningObj, "coins");
		running.m_VitalSprite = Add<UISprite>("vital bar", runningObj);
		running.m_EnergySprite = Add<UISprite>("energy bar", runningObj);
		running.warnObject = Make("overheat warning", runningObj);
		running.carObj = Make("car marker", runningObj);
		running.coinObject = Make("coin", runningObj);
		GameObject failObj = Panel("fail panel", ui.gameObject);
		FailPanel fail = failObj.AddComponent<FailPanel>();
		fail.scoreLabel = Label(failObj, "score");
		fail.distanceLabel = Label(failObj, "distance");
		fail.coinLabel = Label(failObj, "coins");
		fail.resurrectCoinLabel = Label(failObj, "resurrect price");
		fail.resurrectWindow = Make("resurrect window", failObj);
		fail.statsWindow = Make("stats window", failObj);
		fail.resurrectSlide = Add<UISlider>("resurrect countdown", failObj);
		UIButtonMessage back = Add<UIButtonMessage>("back button", failObj);
		// A click sends BackToMainScene to the fail panel's object, with the button's own object
		// as the argument.
		back.target = failObj;
		back.functionName = "BackToMainScene";
		GameObject pauseObj = Panel("pause panel", ui.gameObject);
		PausePanel pause = pauseObj.AddComponent<PausePanel>();
		pause.scoreLabel = Label(pauseObj, "score");
		pause.confirmPanel = Make("confirm", pauseObj);
		ui.m_RunningPanel = runningObj;
		ui.m_FailPanel = failObj;
		ui.m_PausePanel = pauseObj;
		ui.challengePanel = Panel("challenge panel", ui.gameObject);
		ui.challengeBackMessage = Add<UIButtonMessage>("challenge back", ui.challengePanel);
		ui.missionCompletePanel = Panel("mission complete panel", ui.gameObject);
		ui.m_CountdownPanel = Panel("countdown panel", ui.gameObject);
		ui.m_CountdownSprite = Add<UISprite>("countdown", ui.m_CountdownPanel);

		// Unity loads the scene, then tells it which level it is.
		scene.SetActive(true);
		Host.Broadcast("OnLevelWasLoaded", 1);
		Console.WriteLine("Level 1 loaded: bike on = " + bike.activeSelf + ", endless race; J held from the start.");
		// Frame clears only keysDown, never keys, so J stays held for the whole run.
		Input.keys.Add(KeyCode.J);

		Vector3 last = bike.transform.position;
		string[] introEnds = { "Camera3Over", "Camera2Over", "Camera1Over" };
		for (int frame = 1; frame <= 40 * 50; frame++)
		{
			Host.Frame(Step);
			// At frames 50, 100 and 150 the intro camera gets Camera3Over, Camera2Over, then
			// Camera1Over: frame / 50 - 1 gives the indexes 0, 1 and 2.
			if (frame % 50 == 0 && frame / 50 <= 3) intro.SendMessage(introEnds[frame / 50 - 1]);
			// Runs after the frame, so triggers fire on the position the bike reached in it.
			SendTriggers(body, ref last);
			if (frame % 50 == 0)
			{
				string hud = !runningObj.activeSelf ? "running panel hidden" : string.Format(
					"score {0,4}  distance {1,4}  coins {2}  vital {3:P0}  energy {4:P0}{5}", running.scoreLabel.text, running.distanceLabel.text,
					running.coinLabel.text, running.m_VitalSprite.fillAmount, running.m_EnergySprite.fillAmount, running.warnObject.activeSelf ? "  OVERHEAT" : "");
				Console.WriteLine(string.Format("{0,3} s  {1,-9}  camera {2,-8}  countdown {3,-4}  road laid to z {4,3} | {5}", frame / 50, simu.m_GameState,
					Clip(intro), ui.m_CountdownPanel.activeSelf ? ui.m_CountdownSprite.spriteName : "-",
					map.frontRoad.GetComponent<StreetUtil>().GetEndLocation().z, hud));
			}
			// Stops once the fail panel is active with alpha at 1 or more; otherwise the loop ends
			// after 2000 frames.
			if (failObj.activeSelf && failObj.GetComponent<UIPanel>().alpha >= 1f) break;
		}

		Console.WriteLine("Fail panel: score " + fail.scoreLabel.text + ", distance " + fail.distanceLabel.text + ", coins " + fail.coinLabel.text
			+ ", resurrect for " + fail.resurrectCoinLabel.text + " coins; bike off, its wrecks left at " + bike.transform.position);
		// Host.Send drops a message to an inactive object without an error, so if the loop ended
		// with the fail panel still off, this click does nothing.
		back.SendMessage("OnClick");
		Console.WriteLine("Back to main: MaxScore " + Data.Self.MaxScore + ", MaxDistance " + Data.Self.MaxDistance
			+ ", TotalDistance " + Data.Self.TotalDistance + ", coins saved " + Data.Self.CurrentCoin + "; level asked for: " + Application.levelRequested);
	}

	/// <summary>
	/// Returns the first of the three intro clips that the camera's Animation reports as playing,
	/// or "-" when none is.
	/// </summary>
	static string Clip(GameObject camera)
	{
		foreach (string clip in new[] { "Camera 3", "Camera 2", "Camera 1" })
			if (camera.GetComponent<Animation>().IsPlaying(clip)) return clip;
		return "-";
	}

	// The host's physics: a trigger box (Default layer) on the bike's path, swept from 2 units behind
	// its last position, gets OnTriggerEnter once.
	static Collider entered;

	/// <summary>
	/// The ray starts 2 units behind last along the move and runs move.magnitude + 2, covering last
	/// - 2 to the current position: a body moving 0.4 along z from z 10 casts from z 8 to 10.4.
	/// Starting behind last lets a 2-deep trigger the body already reached still be entered from
	/// outside, as the raycast needs; the entered check keeps one box from firing on consecutive
	/// frames, so it fires again only after another box was hit. A move under 1e-4 is skipped, its
	/// direction being undefined.
	/// </summary>
	static void SendTriggers(Collider body, ref Vector3 last)
	{
		Vector3 move = body.transform.position - last;
		RaycastHit hit;
		if (move.magnitude > 1e-4f && Physics.Raycast(new Ray(last - move.normalized * 2f, move), out hit, move.magnitude + 2f, 1)
			&& hit.collider != entered)
		{
			entered = hit.collider;
			entered.SendMessage("OnTriggerEnter", body);
		}
		// Updated every frame, hit or not, so the next sweep starts from here.
		last = body.transform.position;
	}
}
