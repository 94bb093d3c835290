using UnityEngine;

public class ZenrenoUtils {

	public static bool isInstallationZenreno ()
	{
		if (Application.platform != RuntimePlatform.Android) {
			return false;
		}
		// Calls a static Java helper with the current activity; the helper must be included in the
		// Android build.
		bool result = getZenrenoUtils ().CallStatic<bool> ("isInstallationZenreno", currentActivity ());
		return result;
	}

	public static AndroidJavaObject currentActivity()
	{
		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
		return currentActivity;
	}

	public static AndroidJavaClass getZenrenoUtils ()
	{
		AndroidJavaClass unity = new AndroidJavaClass ("com.talrito.iwawautils.ZenrenoUtils");
		return unity;
	}
}
