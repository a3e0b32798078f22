/*
 * Shows a frame rate in a child Text, recomputed over windows of at least 0.3 seconds of real time
 * and written every frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class FpsDisplay : MonoBehaviour
{
    private int frameCount;
    private float prevTime;
    private float fps;

    void Start()
    {
        frameCount = 0;
        prevTime = 0.0f;
    }
    // Update is called once per frame
    void Update()
    {
        frameCount++;

        float time = Time.realtimeSinceStartup - prevTime;
        if (time >= 0.3f)
        {
            // Example: 21 frames over 0.35 s gives 60.0. Because prevTime starts at 0, the first
            // window runs from startup.
            fps = frameCount / time;
            frameCount = 0;
            prevTime = Time.realtimeSinceStartup;
        }
        GetComponentInChildren<Text>().text = $"FPS : {fps:0.0}";

    }
}
