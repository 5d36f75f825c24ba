/*
 * Shows a frame-rate readout in the attached Text. Frames are counted over quarter-second windows,
 * and the label shows the highest rate seen and the latest one.
 */
using UnityEngine;
using UnityEngine.UI;
public class FPS : MonoBehaviour
{
    Text fpsValueLabel;
    float dt;
    float fps;
    int frameCount;
    int maxFps;
    int minFps = 100;
    float updateRate = 4.0f;
    void Awake()
    {
        fpsValueLabel = GetComponent<Text>();
    }



    void Update()
    {
        frameCount++;
        dt += Time.deltaTime;
        if (dt > 1.0f / updateRate)
        {
            // For example, 16 frames over 0.26 s gives 61.5, shown as 61. Subtracting 0.25 carries
            // the leftover 0.01 s into the next window.
            fps = frameCount / dt;
            frameCount = 0;
            dt -= 1.0f / updateRate;
            maxFps = Mathf.FloorToInt(fps) > maxFps?Mathf.FloorToInt(fps):maxFps;
            minFps = Mathf.FloorToInt(fps) < minFps ? Mathf.FloorToInt(fps) : minFps;
            fpsValueLabel.text = "Max: " + maxFps.ToString() + "\n"+ Mathf.FloorToInt(fps).ToString();

        }

    }
}
