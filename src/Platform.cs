/*
 * Android-only helpers that call Java through Unity's JNI wrappers to read the current activity's
 * package name and the OS release string. platform returns a fixed "Android". The using blocks
 * dispose of the Java references after each call.
 */
using UnityEngine;

public class Platform
{
	public Platform()
	{
	}

	/// <summary>
	/// バンドルを取得する
	/// </summary>
	public static string bundleID()
	{
		
        // UnityPlayer.currentActivity is the running activity, and getPackageName is read from it.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject jObj = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                return jObj.Call<string>("getPackageName");
            }
        }
    }
	
	public static void Log(string message)
	{
		Debug.Log(message);
	}
	
	public static string platform()
	{
		return "Android";
	}
	
	public static string systemVersion()
	{
        // Build$VERSION is JNI naming for the nested class Build.VERSION; RELEASE is the
        // user-visible version string.
        using (AndroidJavaClass jc = new AndroidJavaClass("android.os.Build$VERSION")) 
		{
            return jc.GetStatic<string>("RELEASE");
        }
    }
}
