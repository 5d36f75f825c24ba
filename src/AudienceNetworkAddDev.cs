/*
 * Registers two test device ids with Audience Network when the object wakes.
 */
using UnityEngine;
using AudienceNetwork;

public class AudienceNetworkAddDev : MonoBehaviour
{
    void Awake()
    {
        AdSettings.AddTestDevice("YOUR_TEST_DEVICE_ID_1");
        AdSettings.AddTestDevice("YOUR_TEST_DEVICE_ID_2");
    }
}
