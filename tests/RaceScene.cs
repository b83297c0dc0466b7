using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Race scene builders. Prefabs are inactive assets, all given to the pool.
public abstract class RaceScene : SceneTest
{
	protected MotorbikeSimu bike;
	protected RaceUIManager ui;
	protected ObjectPool pool;
	readonly List<GameObject> prefabs = new List<GameObject>();

	protected Transform Pt(string name, GameObject parent, float z)
	{
		Transform t = Obj(name, parent).transform;
		t.localPosition = Vector3.forward * z;
		return t;
	}

	// A grounded Player-layer bike, hurt by layer 12, on a road that long.
	protected MotorbikeSimu Bike(float road = 0)
	{
		bike = Add<MotorbikeSimu>("bike");
		bike.gameObject.layer = 8;
		bike.gameObject.AddComponent<CharacterController>().isGrounded = true;
		bike.gameObject.AddComponent<PlayerTrigger>();
		bike.motorModel = Obj("model", bike.gameObject).transform;
		bike.gravity = -10;
		bike.enginePower = 10;
		bike.topSpeed = bike.topAccelerateSpeed = 20;
		bike.collideLayer = 1 << 12;
		if (road > 0) bike.startSplineObject = Spline(scene, road).gameObject;
		return bike;
	}

	// Starts the run, through the countdown when the HUD is there.
	protected void Ride()
	{
		Load();
		Host.Run(ui != null ? 3.1f : 0.02f);
		bike.m_GameState = GameState.running;
	}

	protected void Is(GameState state) => Assert.Equal(state, bike.m_GameState);

	// other (by default the bike) enters c's trigger.
	protected void Enter(Component c, Collider other = null) => c.SendMessage("OnTriggerEnter", other ?? bike.collider);

	protected static void Eq(string expected, params object[] values) => Assert.Equal(expected, string.Join(" ", values));

	// The bike scrapes a wall on its right at p.
	protected void Scrape(Vector3 p) => bike.SendMessage("OnControllerColliderHit", new ControllerColliderHit { gameObject = new GameObject { layer = 9 }, point = p, normal = -Vector3.right });

	protected SparkParticle Sparks()
	{
		var s = Add<SparkParticle>("sparks");
		s.gameObject.AddComponent<AudioSource>();
		s.gameObject.AddComponent<ParticleSystem>();
		return s;
	}

	protected static bool On(GameObject go) => go.activeSelf;
	protected static Data D => Data.Self;
	protected PlayerAttribute A => bike.m_Attribute;

	// A straight open spline along z, a pivot every 10, a node every 0.1.
	protected SplineController Spline(GameObject parent, float length)
	{
		var s = Add<SplineController>("spline", parent);
		s.AutoClose = false;
		s.m_Length = length;
		s.m_Speed = 10;
		for (int z = 0; z <= length; z += 10) s.mTransforms.Add(Pt("pivot", s.gameObject, z));
		return s;
	}

	// Each null object field gets a child: a hidden UIPanel or the component.
	protected T Fill<T>(T c) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (f.GetValue(c) == null && typeof(Object).IsAssignableFrom(f.FieldType))
			{
				GameObject go = Obj(f.Name, c.gameObject);
				if (f.FieldType != typeof(GameObject)) f.SetValue(c, go.AddComponent(f.FieldType));
				else { go.AddComponent<UIPanel>(); go.SetActive(false); f.SetValue(c, go); }
			}
		return c;
	}

	protected T Ui<T>(string name, GameObject parent = null) where T : Component => Fill(Add<T>(name, parent));

	protected RaceUIManager UI()
	{
		Add<Camera3>("camera3").gameObject.AddComponent<Animation>();
		return ui = Ui<RaceUIManager>("ui");
	}

	protected GameObject Prefab(string name)
	{
		GameObject p = Obj(name, assets);
		p.SetActive(false);
		prefabs.Add(p);
		return p;
	}

	protected GameObject Wreck(string name, float x = 0)
	{
		GameObject w = Prefab(name + "_dead");
		w.AddComponent<Collider>().center = Vector3.right * x;
		return w;
	}

	protected void Pool()
	{
		pool = Add<ObjectPool>("pool");
		pool.prefabs = prefabs;
	}

	protected ObstacleController Car(string name, bool prefab)
	{
		GameObject go = prefab ? Prefab(name) : Obj(name);
		go.layer = 12;
		go.AddComponent<Collider>();
		var d = Wreck(name).AddComponent<DeadObstacle>();
		d.explosionTrans = d.transform;
		return go.AddComponent<ObstacleController>();
	}

	// The player's wrecks (the rider's box 2 to the right), a layer 2 explosion.
	protected CompeteManager Compete(params GameObject[] cars)
	{
		var c = Add<CompeteManager>("compete");
		c.ObstacleCars = cars;
		c.deadCharacters = new[] { Wreck("rider", 2) };
		c.deadCars = new[] { Wreck("moto") };
		GameObject boom = c.ObstacleExplosionPrefab = Obj("boom", assets);
		boom.layer = 2;
		boom.AddComponent<Collider>();
		return c;
	}

	// A road 100 long with a traffic group: node 0, 5 left; node 990, 5 right.
	protected GameObject Road(string name, bool traffic = false)
	{
		GameObject r = Prefab(name);
		var u = r.AddComponent<RoadUtil>();
		var s = r.AddComponent<StreetUtil>();
		s.myRoadUtil = u;
		s.showObstacle = traffic;
		u.m_start = r.transform;
		s.end = u.m_end = Pt("end", r, 100);
		u.m_end.gameObject.AddComponent<StreetEndTrigger>();
		u.m_SplineController = Spline(r, 100);
		u.strategyObjs.Add(Obj("group", r));
		for (int i = 0; i < 2; i++)
		{
			var o = Add<ObstacleSpot>("spot", u.strategyObjs[0]);
			o.m_SplineController = u.m_SplineController;
			o.index = i * 990;
			o.shift = i * 10 - 5;
		}
		return r;
	}

	protected MapManager Map(params GameObject[] roads)
	{
		var m = Add<MapManager>("map");
		m.startPoint = Pt("startPoint", scene, 10);
		m.frontSplineController = Spline(scene, 10);
		Add<RoadManager>("roads").roads = roads;
		Pool();
		return m;
	}

	// What a ray from above meets at p; layer 2 only when asked.
	protected static GameObject At(Vector3 p, int mask = ~4)
	{
		RaycastHit h;
		return Physics.Raycast(new Ray(p + Vector3.up * 9, -Vector3.up), out h, 20, mask) ? h.collider.gameObject : null;
	}

	protected void ToMenu(Component panel)
	{
		Press(panel, "BackToMainScene");
		Assert.Equal(0, Application.levelRequested);
	}

	protected void Press(Component target, string fn)
	{
		var b = Add<UIButtonMessage>("button", target.gameObject);
		b.target = target.gameObject;
		b.functionName = fn;
		Click(b);
	}
}
