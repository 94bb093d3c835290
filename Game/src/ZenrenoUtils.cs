using UnityEngine;

public class ZenrenoUtils {

	public static bool isInstallationZenreno ()
	{
		if (Application.platform != RuntimePlatform.Android) {
			return false;
		}
		// Calls a static Java helper with the current activity; the helper must be included in the
		// Android build.
		using (AndroidJavaClass utils = getZenrenoUtils ())
		using (AndroidJavaObject activity = currentActivity ()) {
			bool result = utils.CallStatic<bool> ("isInstallationZenreno", activity);
			return result;
		}
	}

	public static AndroidJavaObject currentActivity()
	{
		using (AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
			return currentActivity;
		}
	}

	public static AndroidJavaClass getZenrenoUtils ()
	{
		AndroidJavaClass unity = new AndroidJavaClass ("com.talrito.iwawautils.ZenrenoUtils");
		return unity;
	}
}
