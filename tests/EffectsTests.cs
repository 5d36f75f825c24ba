/*
 * Checks the light, effect, rotation, ad wall and layout scripts by building small scenes in the
 * engine host, then stepping frames or running seconds and asserting child counts, light states,
 * positions, texture offsets and UI values. Time-driven cases take their expected values from the
 * configured durations and speeds, such as 90 degrees after one second at ySpeed 90.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Lights, looping effects, rotation, the ad wall and layout helpers.</summary>
public class EffectsTests : World
{
	[Fact]
	public void CarOrSkinChangeShowsTheEffectForOneParticleCycle() {
		BuffObject buff = null;
		EngineHost.Build(() => {
			Make<AnalyticsManager>("Analytics");
			buff = Make<BuffObject>("Garage");
			buff.fxObject = Make("Buff", buff.gameObject);
			buff.fxObject.SetActive(false);
			ParticleSystem.MainModule main = buff.fxObject.AddComponent<ParticleSystem>().main;
			main.duration = 1f;
		});
		// Selecting a car adds a second child shown for the particle duration of 1 s; after 1.1 s
		// it is gone, and selecting a skin adds it again.
		ScriptableObject.CreateInstance<CarInfo>().SelectCar();
		Assert.Equal(2, buff.transform.childCount);
		Assert.True(buff.transform.GetChild(1).gameObject.activeSelf);
		EngineHost.Run(1.1f);
		Assert.Equal(1, buff.transform.childCount);
		ScriptableObject.CreateInstance<SkinInfo>().SelectSkin();
		Assert.Equal(2, buff.transform.childCount);
	}

	[Fact]
	public void LightsBlinkWithTheGroupsTimings() {
		Light light = null;
		EngineHost.Build(() => {
			FlashLights group = Make<FlashLights>("Lights");
			// Fixed timings of 1 s off and 0.5 s on: the lamp starts off, is on after 1.1 s and is
			// off again 0.5 s later.
			group.offDurationMin = group.offDurationMax = 1f;
			group.onDurationMin = group.onDurationMax = 0.5f;
			light = Make<Light>("Lamp", group.gameObject);
			light.gameObject.AddComponent<Flash>();
		});
		EngineHost.Step();
		Assert.False(light.enabled);
		EngineHost.Run(1.1f);
		Assert.True(light.enabled);
		EngineHost.Run(0.5f);
		Assert.False(light.enabled);
	}

	/// <summary>
	/// lightScript starts at 7 and lightScriptLong at 5; after the given frames the intensity is
	/// between 0.01 and start - 1, and three more frames destroy the object.
	/// </summary>
	[Theory]
	[InlineData(typeof(lightScript), 7f, 19)]
	[InlineData(typeof(lightScriptLong), 5f, 55)]
	public void ImpactLightFadesOutAndGoes(Type script, float start, int frames) {
		Light light = Make<Light>("Impact");
		light.gameObject.AddComponent(script);
		EngineHost.Step(frames);
		Assert.InRange(light.intensity, 0.01f, start - 1f);
		EngineHost.Step(3);
		// A destroyed object compares equal to null through Unity's overloaded ==.
		Assert.True(light.gameObject == null);
	}

	/// <summary>
	/// Counts live objects with exactly this name, which tells clones apart from the original.
	/// </summary>
	static int Count(string name) {
		return Array.FindAll(UnityEngine.Object.FindObjectsOfType<GameObject>(), go => go.name == name).Length;
	}

	[Fact]
	public void EffectIsReplacedEveryLoop() {
		loopScript loop = Make<loopScript>("Emitter");
		loop.transform.position = new Vector3(1f, 2f, 3f);
		loop.loopTimeLimit = 1f;
		loop.chosenEffect = Make("Spark");
		// The first step spawns a clone at the emitter's position; after the 1 s loop limit that
		// clone is destroyed and exactly one new clone exists.
		EngineHost.Step();
		GameObject first = GameObject.Find("Spark(Clone)");
		Assert.Equal(new Vector3(1f, 2f, 3f), first.transform.position);
		EngineHost.Run(1f);
		Assert.True(first == null);
		Assert.Equal(1, Count("Spark(Clone)"));
	}

	[Fact]
	public void KunaiTurnsAtItsSpeed() {
		KunaiRotation kunai = Make<KunaiRotation>("Kunai");
		kunai.ySpeed = 90f;
		EngineHost.Run(1f);
		Assert.Equal(90f, kunai.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void AdWallScrollsSideways() {
		MeshRenderer wall = null;
		EngineHost.Build(() => {
			wall = Make<MeshRenderer>("AdsWall");
			wall.material.mainTextureOffset = new Vector2(0.5f, 0.25f);
			wall.gameObject.AddComponent<AdsWall>();
		});
		EngineHost.Step(10);
		// Ten steps move the x offset from 0.5 to 0.51, 0.01 in all, and leave y at 0.25.
		Assert.Equal(0.51f, wall.material.mainTextureOffset.x, 4);
		Assert.Equal(0.25f, wall.material.mainTextureOffset.y);
	}

	[Fact]
	public void TargetFollowsTheObjectsActivity() {
		GameObject target = Make("Target"), panel = Make("Panel");
		target.SetActive(false);
		// Enabling the panel turns the target on, and disabling the panel turns it off.
		EngineHost.Build(() => panel.AddComponent<EnableSync>().target = target);
		Assert.True(target.activeSelf);
		panel.SetActive(false);
		Assert.False(target.activeSelf);
	}

	[Fact]
	public void AnchorFollowsItsReferencesAndKeepsItsOwnSizeWithout() {
		RectTransform reference = Make("Reference").AddComponent<RectTransform>();
		reference.sizeDelta = new Vector2(30f, 40f);
		reference.position = new Vector3(5f, 6f, 0f);
		EngineHost.Build(() => {
			CustomAnchor anchor = Make<CustomAnchor>("Anchored");
			anchor.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(100f, 50f);
			anchor.positionReference = reference;
			anchor.widthReference = reference;
			// Only the width has a reference: 30 × 2 = 60, while the height keeps its own 50
			// because heightReference is unset.
			anchor.widthFactor = anchor.heightFactor = 2f;
		});
		EngineHost.Step(3);
		RectTransform rt = GameObject.Find("Anchored").GetComponent<RectTransform>();
		Assert.Equal(new Vector2(60f, 50f), rt.sizeDelta);
		Assert.Equal(reference.position, rt.position);
	}

	[Theory]
	[InlineData(SliderAsScrollbar.orientations.Vertical, 0.7f)]
	[InlineData(SliderAsScrollbar.orientations.Horizontal, 0.3f)]
	public void SliderMovesTheScrollAndBack(SliderAsScrollbar.orientations orient, float scroll) {
		SliderAsScrollbar bar = Make<SliderAsScrollbar>("Scrollbar");
		bar.orient = orient;
		bar.slider = Make<Slider>("Slider");
		bar.scrollRect = Make<ScrollRect>("List");
		bar.slider.onValueChanged.AddListener(v => bar.ChangeScrollPos());
		bar.slider.value = 0.3f;
		// Vertical writes the value flipped (1 - 0.3 = 0.7) and horizontal as is (0.3); the two
		// positions are summed so one assertion covers both axes.
		Assert.Equal(scroll, bar.scrollRect.verticalNormalizedPosition + bar.scrollRect.horizontalNormalizedPosition, 4);
		bar.scrollRect.verticalNormalizedPosition = bar.scrollRect.horizontalNormalizedPosition = 0.1f;
		// Going back from scroll to slider, vertical flips again (0.1 gives 0.9) and horizontal
		// copies 0.1.
		bar.ChangeSliderPos();
		Assert.Equal(orient == SliderAsScrollbar.orientations.Vertical ? 0.9f : 0.1f, bar.slider.value, 4);
	}
}
