using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: the engine stand-in is one world, so each test starts from a fresh one (objects, loop,
/// PlayerPrefs, persistentDataPath and the statics of the scripts and stand-ins).
/// </summary>
public abstract class World
{
	static readonly Assembly[] Scripts = { typeof(GameManager).Assembly, typeof(EngineHost).Assembly };

	protected World() {
		EngineHost.Reset(false, Scripts);
	}

	/// <summary>A restart of the game: everything goes but the saves.</summary>
	protected static void Restart() {
		EngineHost.Reset(true, Scripts);
	}

	protected static GameObject Make(string name, GameObject parent = null) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.SetParent(parent.transform, false);
		}
		return go;
	}

	protected static T Make<T>(string name, GameObject parent = null) where T : Component {
		return Make(name, parent).AddComponent<T>();
	}
}
