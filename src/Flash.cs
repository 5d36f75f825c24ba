/*
 * Blinks the Light on this object forever, switching between random off and on periods. The ranges
 * start at 2 to 5 seconds off and zero seconds on, and are replaced when FlashLights pushes its
 * values through UpdateFlashTimers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
public class Flash : MonoBehaviour
{
    float offDurationMin = 2;
    float offDurationMax = 5;
    float onDurationMin;
    float onDurationMax;

    Light cmpLight;

    void Awake()
    {
        cmpLight = GetComponent<Light>();
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(WaitForComponent());
    }

    public void UpdateFlashTimers()
    {
        offDurationMax = FlashLights.instance.offDurationMax;
        onDurationMin = FlashLights.instance.onDurationMin;
        onDurationMax = FlashLights.instance.onDurationMax;
        offDurationMin = FlashLights.instance.offDurationMin;
    }
    IEnumerator WaitForComponent()
    {
        // Polls once per frame. If no Light is attached, this loop never ends and the blinking
        // never starts.
        while (cmpLight == null)
            yield return new WaitForEndOfFrame();

        StartCoroutine(DoOnOff());
    }

    IEnumerator DoOnOff()
    {
        while (true)
        {
            cmpLight.enabled = false;
            // The ranges are read on every pass, so new timer values take effect from the next
            // wait.
            yield return new WaitForSeconds(Random.Range(offDurationMin, offDurationMax));
            cmpLight.enabled = true;
            yield return new WaitForSeconds(Random.Range(onDurationMin, onDurationMax));
        }
    }

}
