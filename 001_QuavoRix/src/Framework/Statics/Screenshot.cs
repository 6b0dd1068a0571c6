using System;
using System.IO;
using UnityEngine;

public static class Screenshot
{
    // Saves the screen as a PNG named by the time under Application.persistentDataPath.
    public static void Take()
    {
        ScreenCapture.CaptureScreenshot(Path.Combine(Application.persistentDataPath, "Screenshot_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png"));
    }
}
