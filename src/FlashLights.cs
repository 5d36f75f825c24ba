/*
 * Holds shared blink timings. Each time it is enabled, it copies them into every active Flash on
 * this object and its children.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class FlashLights : MonoBehaviour
{

    public static FlashLights instance;
    public float offDurationMin;
    public float offDurationMax;
    public float onDurationMin;
    public float onDurationMax;

    Flash[] flashes;
    void Awake()
    {
        // The last instance to awake becomes the one that each Flash reads from.
        instance = this;
    }

    void OnEnable()
    {
        flashes = gameObject.GetComponentsInChildren<Flash>();
        UpdateLightsData();
    }
    void UpdateLightsData()
    {
        for (int i = 0; i < flashes.Length; i++)
        {
            if (flashes[i] != null)
            {
                flashes[i].UpdateFlashTimers();
            }
            else
            {
                print ("No existe el elemento Flash " + i);
            }
        }
    }

}
