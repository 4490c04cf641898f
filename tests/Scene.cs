using Lantevan.Transport;
using UnityEngine;
using Xunit;

// The engine stand-in keeps the scene, the clock and PlayerPrefs in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Scene-building helpers shared by the tests.
/// </summary>
static class Scene
{
	/// <summary>
	/// An empty scene at time 0, empty PlayerPrefs, the ad services' defaults, and a GameSetting
	/// freshly loaded from the bundled files.
	/// </summary>
	public static GameSetting Fresh()
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		FTAdSetting.cutoff = null;
		FTAdSetting.adsRemovePurchased = false;
		GameSetting.GetInstance().refreshGameSetting();
		return GameSetting.GetInstance();
	}

	/// <summary>
	/// An inactive root: build under it, then SetActive(true), as a loaded scene wakes up.
	/// </summary>
	public static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	public static T Add<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	public static UILabel Label(GameObject parent, string name)
	{
		return Add<UILabel>(parent, name);
	}
}
