/*
 * Asks RateMeManager to show its panel half a second after each enable, skipping the first
 * waitTimes enables.
 */
using UnityEngine;

public class OnEnableShowRate : MonoBehaviour
{
    public int waitTimes = 1;

    /// <summary>
    /// Shared by every instance: with waitTimes 1, the first enable anywhere is skipped and every
    /// later one shows the panel.
    /// </summary>
    private static int count = 0;

    void OnEnable()
    {
        Invoke("ShowRate", 0.5f);
    }

    void ShowRate()
    {
        if(count >= waitTimes)
        {
            RateMeManager.instance.ShowRate();
        }
        count++;
    }
}
