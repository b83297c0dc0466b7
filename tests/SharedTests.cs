/*
 * Tests saved progress, spline paths, JSON conversion and several rider and effect components,
 * each in a fresh scene built through SceneTest. The progress test writes through one Data and
 * reads everything back through a second one. The spline test sets a controller's pivots, calls
 * Setup after Load, samples points, steps a rider along the curve and drives the editor hooks by
 * message. The JSON tests round-trip values and give malformed text to every decoding entry point.
 * The last test runs the components through Host frames before checking their transforms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The shared parts: J33-J36, then MiniJSON's malformed text.
public class SharedTests : SceneTest
{
	/// <summary>
	/// Passes when the two vectors lie less than the tolerance apart, and the failure message shows
	/// both.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float within = 1e-3f)
	{
		Assert.True((expected - actual).magnitude < within, expected + " != " + actual);
	}

	[Fact]
	public void J33_SavedProgress()
	{
		Data d = Data.Self;
		// These are the defaults after the cleared PlayerPrefs: only index 0 of cars, characters
		// and levels is unlocked, volume is full and the tutorial is not done.
		Assert.True(d.GetCarUnlocked(0) && d.GetCharacterUnlocked(0) && d.GetLevelUnlocked(0));
		Assert.False(d.GetCarUnlocked(1) || d.GetCharacterUnlocked(1) || d.GetLevelUnlocked(1));
		Assert.Equal(1f, d.Volumn);
		Assert.False(d.IsTutorialComplete);
		string[] ints = { "CurrentCoin", "CurrentCar", "CurrentCharacter", "CurrentChallenageLevel", "GameMode",
			"MaxScore", "MaxDistance", "TotalDistance", "DestroyCar" };
		// Each integer property gets a distinct value, from 1 for CurrentCoin up to 9 for
		// DestroyCar, so two properties sharing one key would fail the read-back.
		for (int i = 0; i < ints.Length; i++) typeof(Data).GetProperty(ints[i]).SetValue(d, i + 1);
		d.SetCarUnlocked(3, true);
		d.SetCharacterUnlocked(5, true);
		d.SetLevelUnlocked(2, true);
		d.SetLevelStar(2, 3);
		d.SetLevelBestTime(2, 61);
		d.IsTutorialComplete = true;
		d.Volumn = 0.5f;
		// A new Data reads it all back from PlayerPrefs.
		Data later = new Data();
		for (int i = 0; i < ints.Length; i++) Assert.Equal(i + 1, typeof(Data).GetProperty(ints[i]).GetValue(later));
		Assert.True(later.GetCarUnlocked(3) && later.GetCharacterUnlocked(5) && later.GetLevelUnlocked(2) && later.IsTutorialComplete);
		Assert.Equal(3, later.GetLevelStar(2));
		Assert.Equal(61, later.GetLevelBestTime(2));
		Assert.Equal(0.5f, later.Volumn);
	}

	// Pivots 0, 12, 24 along x, then 12 along z: Catmull-Rom tangents half the neighbours' gap.
	[Fact]
	public void J34_Splines()
	{
		SplineController sp = Add<SplineController>("spline");
		Assert.True(sp.AutoClose);
		sp.AutoClose = false;
		sp.OrientationMode = eOrientationMode.TANGENT;
		Transform[] pivots = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			// The names run p3 down to p0, the reverse of list order, so the renaming below has
			// something to change.
			pivots[i] = Obj("p" + (3 - i), sp.gameObject).transform;
			// Integer division keeps z at 0 until i is 3, and x stops at 24, giving (0,0,0),
			// (12,0,0), (24,0,0) and (24,0,12).
			pivots[i].position = new Vector3(Math.Min(12 * i, 24), 0, i / 3 * 12);
		}
		sp.mTransforms = new List<Transform>(pivots);
		sp.m_Length = 36;
		sp.m_Speed = 12;
		Load();
		// Setup runs after Load, once the pivots, length and speed are already set.
		sp.Setup();
		// Halfway between pivots 1 and 2, tangents (12,0,0) and (6,0,6); rotations +x and +z.
		Vector3 end = new Vector3(24, 0, 12), half = new Vector3(18.75f, 0, -0.75f);
		// Indexes out of range clamp to the first and last pivots.
		Near(Vector3.zero, sp.GetPointByIndex(-5));
		Near(end, sp.GetPointByIndex(100000));
		Near(half, sp.GetPoint(0.5f));
		Near(half, sp.GetPointAtTime(1.5f), 0.2f);
		Near(new Vector3(1, 0, 1).normalized, sp.GetQuaternion(0.5f) * Vector3.forward);
		// A rider at 120 units/s for 0.1 s steps: 12 units a step, flagged at the last node.
		NextPoint at = new NextPoint();
		at = sp.GetNextPoint(at, 0.1f, 120);
		// One step of 12 units lands exactly on pivot 1, facing +x.
		Near(new Vector3(12, 0, 0), at.point);
		Near(Vector3.right, at.rotation * Vector3.forward);
		Assert.False(at.isLastIndex);
		for (int i = 0; i < 3; i++) at = sp.GetNextPoint(at, 0.1f, 120);
		Assert.True(at.isLastIndex);
		Near(end, at.point);
		// The editor: measure (the curve swings a little past its pivots' 36), smooth once to
		// pivots a third of it apart, rename the children.
		sp.m_Length = 0;
		sp.m_CalculateLength = sp.doSmooth = true;
		// This one call must clear both flags, so the measure and the smooth each run only once.
		sp.SendMessage("OnDrawGizmos");
		Assert.InRange(sp.m_Length, 36f, 37f);
		Assert.False(sp.m_CalculateLength || sp.doSmooth);
		Assert.Equal(4, sp.pivots.Count);
		Near(new Vector3(sp.m_Length / 3, 0, 0), sp.pivots[1], 0.01f);
		Near(end, sp.pivots[3]);
		sp.SendMessage("RenameChildren");
		// Renaming follows list order, not the old names.
		Assert.Equal(new[] { "pivot01", "pivot02", "pivot03", "pivot04" }, Array.ConvertAll(pivots, p => p.name));
		Transform[] sorted = { pivots[2], pivots[0], pivots[3], pivots[1] };
		// Sorting by name restores list order, because pivot01 to pivot04 also sort that way as
		// strings.
		Array.Sort(sorted, new GameObjectNameComparer());
		Assert.Equal(pivots, sorted);
		// Closed, a pivot a second: the first tangent spans the joint (half of pivot 1 less pivot 3),
		// and 4.5 s wraps to 0.5 s.
		sp.AutoClose = true;
		sp.m_WrapMode = eWrapMode.LOOP;
		sp.m_Length = 48;
		sp.Setup();
		Vector3 first = new Vector3(3.75f, 0, -0.75f);
		Near(first, sp.GetPoint(0.125f));
		Near(first, sp.GetPoint(1.125f));
	}

	[Fact]
	public void J35_Json()
	{
		Hashtable table = new Hashtable { { "a", 1 }, { "b", "x" }, { "c", new ArrayList { true } } };
		Hashtable back = table.toJson().hashtableFromJson();
		// Numbers come back as double, so 1 returns as 1.0.
		Assert.Equal(1.0, back["a"]);
		Assert.Equal("x", back["b"]);
		Assert.Equal(true, ((ArrayList)back["c"])[0]);
		Assert.Equal("{\"k\":\"v\"}", new Dictionary<string, string> { { "k", "v" } }.toJson());
		Assert.Equal(new ArrayList { 1.0, "two", false, null }, "[1, \"two\", false, null]".arrayListFromJson());
		// A top-level array is not a hashtable, so this decodes to null.
		Assert.Null("[1]".hashtableFromJson());
	}

	/// <summary>
	/// The inputs are a truncated object, a truncated array, a bare word and empty text.
	/// </summary>
	[Theory, InlineData("{\"a\":"), InlineData("[1,"), InlineData("nope"), InlineData("")]
	public void MalformedJson_DecodesToNull(string text)
	{
		Assert.Null(MiniJSON.jsonDecode(text));
		Assert.Null(text.hashtableFromJson());
		Assert.Null(text.arrayListFromJson());
	}

	[Fact]
	public void J36_RiderAndEffects()
	{
		CharacterUtils rider = Add<CharacterUtils>("rider");
		// Index 0 is the man's animation and index 1 the woman's, matching the clip names checked
		// below.
		Animation[] anims = rider.m_CharacterAnimations = new[] { Add<Animation>("man"), Add<Animation>("woman") };
		GameObject[] models = rider.m_CharacterModels = new GameObject[8];
		for (int i = 0; i < 8; i++) models[i] = Obj("model" + i);
		rider.m_CarModel = Obj("car").transform;
		rider.m_CarModel.rotation = Quaternion.Euler(0, 0, 20);
		WheelRotate wheel = Add<WheelRotate>("wheel");
		wheel.m_Speed = 45;
		FanRotate fan = Add<FanRotate>("fan");
		fan.m_Speed = (float)Math.PI;
		CoinController coin = Add<CoinController>("coin");
		coin.gameObject.AddComponent<Collider>();
		coin.coinObj = Obj("shape", coin.gameObject);
		// Equal minimum and maximum fix the coin's spin at a quarter turn a second, so after one
		// second its forward moves from +z to +x.
		coin.minRotateSpeed = coin.maxRotateSpeed = (float)Math.PI / 2;
		FPSCounter fps = Add<FPSCounter>("fps");
		NormalTest normal = Add<NormalTest>("normal");
		normal.transform.position = new Vector3(0, 5, 0);
		// The mask holds only layer 8, the ground's layer, and the ground lies five units below.
		normal.layerMask = 1 << 8;
		GameObject ground = Add<Collider>("ground").gameObject;
		ground.layer = 8;
		ground.transform.localScale = new Vector3(10, 1, 10);
		QuaternionTest q = Add<QuaternionTest>("q");
		q.transform.rotation = Quaternion.Euler(30, 0, 0);
		q.self = Obj("self").transform;
		q.self.rotation = Quaternion.Euler(0, 90, 0);
		q.other = Obj("other").transform;
		Load();
		// Car 2 is expected to play clip 03 on the woman's animation and to show only model 5.
		rider.SetCarAndCharacter(2, 5);
		Assert.True(anims[1].IsPlaying("ani_woman_moto03"));
		Assert.True(Assert.Single(models, m => m.activeSelf) == models[5]);
		// After one second of frames, the wheel at speed 45 has turned 45 degrees about x, the fan
		// at speed pi has turned its up to down, and the counter reports 50.
		Host.Run(1f);
		Near(Vector3.up, rider.transform.up);
		Near(Quaternion.Euler(45, 0, 0) * Vector3.forward, wheel.transform.forward);
		Near(-Vector3.up, fan.transform.up);
		Near(Vector3.right, coin.transform.forward);
		Assert.Equal(50, fps.fps);
		// The other transform should face where self's rotation, composed with this object's
		// 30-degree pitch, points.
		Near(Quaternion.Euler(0, 90, 0) * Quaternion.Euler(30, 0, 0) * Vector3.forward, q.other.forward);
		rider.SetCarAndCharacter(0, 1);
		Assert.True(anims[0].IsPlaying("ani_man_moto01"));
		Assert.True(models[1].activeSelf);
		Host.Frame();
		// After one more frame, the rider's up follows the car model rolled 20 degrees about z.
		Near(rider.m_CarModel.up, rider.transform.up);
		// NormalTest's gizmo: blue along the normal of the collider below in its mask.
		Gizmos.color = Color.red;
		// The colour is set to red first, so a blue result shows that this call changed it.
		normal.SendMessage("OnDrawGizmos");
		Assert.Equal(Color.blue, Gizmos.color);
	}
}
