using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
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

	// Canvas with the shop shown and the open-pack panel (with its help hint) holding four cards. Call inside Build.
	protected static PackSetter Pack() {
		PackSetter p = Make<PackSetter>("Canvas");
		GameObject canvas = p.gameObject;
		p.gamePanel = Make("Game", canvas);
		p.packPanel = Make("Shop", canvas);
		p.garagePanel = Make("Garage", canvas);
		p.topPanel = Make("Top", canvas);
		p.openPackPanel = Make("OpenPack", canvas);
		p.openPackPanel.AddComponent<OpenPackHelper>();
		p.cards = new List<CardSetter>();
		for (int i = 0; i < 4; i++) {
			CardSetter c = Make<CardSetter>("Card" + i, p.openPackPanel);
			c.typeText = Make<Text>("Type", c.gameObject);
			c.infoText = Make<Text>("Info", c.gameObject);
			c.backIcon = c.gameObject.AddComponent<Image>();
			c.icon = Make<Image>("Icon", c.gameObject);
			c.repeated = Make("Repeated", c.gameObject);
			c.repeatedText = c.repeated.AddComponent<Text>();
			c.button = c.gameObject.AddComponent<Button>();
			p.cards.Add(c);
		}
		p.gamePanel.SetActive(false);
		p.garagePanel.SetActive(false);
		p.openPackPanel.SetActive(false);
		return p;
	}
}
