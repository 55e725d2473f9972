/*
 * Because of ExecuteAlways it also runs in edit mode. Pressing screenshotKey saves a PNG named by
 * the prefix plus a new GUID into path. The resolution factor is the enum index plus one.
 */
using System;
using System.IO;
using UnityEngine;

[ExecuteAlways]
public class InEngineScreenshot : MonoBehaviour
{
    [SerializeField] private KeyCode screenshotKey = KeyCode.Print;
    [SerializeField] private string path = @"G:\\";
    [SerializeField] private string filenamePrefix = "Mechdivers_Screenshot ";
    private string filename;

    [Tooltip("Factor to increase resolution by (1 - 1080p, 2 - 2160p, etc.)")]
    [SerializeField] private Resolutions size;

    public enum Resolutions
    {
        _1080p,
        _2160p,
        _3240p,
        _4320p
    }

    private void Start()
    {
        Directory.CreateDirectory(path);
    }

    private void Update()
    {
        if (Input.GetKeyDown(screenshotKey))
        {
            filename = filenamePrefix;
            filename += Guid.NewGuid().ToString() + ".png";
            // path is joined directly to the name, so it must end with a separator; _2160p has
            // index 1 and gives factor 2.
            ScreenCapture.CaptureScreenshot(path + filename, (int)size + 1);

            Debug.Log("Screenshot captured: " + path + filename);
        }
    }
}
