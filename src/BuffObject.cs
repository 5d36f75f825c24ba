/*
 * Plays a one-shot particle effect on this object each time a car or skin is selected. It spawns a
 * copy of the template and destroys it once the template's particle duration has passed.
 */
using UnityEngine;
using System.Collections.Generic;
public class BuffObject : MonoBehaviour {

	public GameObject fxObject;
	ParticleSystem fxParticle;
	float duration;
	List<GameObject> fxGos = new List<GameObject>();
	// Use this for initialization
	void Awake () 
	{
		fxParticle = fxObject.GetComponent<ParticleSystem>();
		duration = fxParticle.main.duration;
	}


	void OnEnable()
	{
		CarInfo.OnSelectCar -= AnythingChanges;
		CarInfo.OnSelectCar += AnythingChanges;
		SkinInfo.OnSelectSkin -= AnythingChanges;
		SkinInfo.OnSelectSkin += AnythingChanges;
	}
	void OnDisable()
	{
		CarInfo.OnSelectCar -= AnythingChanges;
		SkinInfo.OnSelectSkin -= AnythingChanges;
	}

	void AnythingChanges(string str)
	{
		GameObject tempFx = Instantiate (fxObject);
		// SetParent keeps the world position by default, so the local position is reset to put the
		// copy at this object's origin.
		tempFx.transform.SetParent(transform);
		tempFx.transform.localPosition = Vector3.zero; 
		tempFx.SetActive(true);
		fxGos.Add (tempFx);
		Destroy(tempFx, duration);
	}

	void Hide()
	{
		fxObject.SetActive(false);
	}

}
