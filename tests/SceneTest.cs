using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a cleared scene, time, input and PlayerPrefs. Objects are built the way a
// loaded scene holds them: under an inactive root, fields set, then Load turns the root on.
// Prefabs live under a root that stays inactive, as assets outside the scene.
public abstract class SceneTest
{
	protected readonly GameObject scene, assets;

	protected SceneTest()
	{
		Host.Clear();
		Data.Self.isOpenApp = true;
		scene = new GameObject("scene");
		scene.SetActive(false);
		assets = new GameObject("assets");
		assets.SetActive(false);
	}

	protected GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = (parent ?? scene).transform;
		return go;
	}

	protected T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	protected void Load()
	{
		scene.SetActive(true);
	}

	protected static void Click(Component button)
	{
		button.SendMessage("OnClick");
	}
}
