using UnityEngine;

public class TestLabDetector
{
    /// <summary>
    /// Stays false unless Detect runs on Android or a caller assigns it.
    /// </summary>
    public static bool IsRunningInTestLab { get; set; } = false;

    /// <summary>
    /// Calls are dropped at compile time unless UNITY_ANDROID is defined, so other builds keep the
    /// default.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_ANDROID")]
    public static void Detect()
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass settingsSystem = new AndroidJavaClass("android.provider.Settings$System");
            AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
            // Reads the device's system setting through the current activity's content resolver.
            string testLabSetting = settingsSystem.CallStatic<string>("getString", contentResolver, "firebase.test.lab");

            Debug.Log("Running in test lab = " + testLabSetting);
            // A missing setting or any value other than exactly "true" gives false.
            IsRunningInTestLab = testLabSetting == "true";
        }
    }
}
