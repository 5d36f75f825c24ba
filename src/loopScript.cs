using UnityEngine;
using System.Collections;

public class loopScript : MonoBehaviour {

    public GameObject chosenEffect;

    public float loopTimeLimit = 2f;



	// Use this for initialization
	void Start () {
        PlayEffect();
	}

    // This sets the effect off
    public void PlayEffect()
    {
        // Each pass starts this again, so one instance lives at a time, replaced every
        // loopTimeLimit seconds.
        StartCoroutine("EffectLoop");
    }

    //Loop to create a new effect based on the selected prefab and then delete it after the set loop time is up
    IEnumerator EffectLoop()
    {
        // Spawned unparented at this object's pose, so it does not follow later movement.
        GameObject effectPlayer = Instantiate(chosenEffect, transform.position, transform.rotation);
        yield return new WaitForSeconds(loopTimeLimit);
        Destroy(effectPlayer);
        PlayEffect();
    }
}
