/*
 * Asks a Java helper class through JNI whether isInstallationZenreno holds for the current Unity
 * activity; on other platforms it returns false.
 */
using UnityEngine;

public class ZenrenoUtils {

	public static bool isInstallationZenreno ()
	{
		if (Application.platform != RuntimePlatform.Android) {
			return false;
		}
		// Both Java references are disposed once the call returns.
		using (AndroidJavaClass utils = getZenrenoUtils ())
		using (AndroidJavaObject activity = currentActivity ()) {
			return utils.CallStatic<bool> ("isInstallationZenreno", activity);
		}
	}

	public static AndroidJavaObject currentActivity()
	{
		// Only the UnityPlayer class reference is disposed here; the returned activity object
		// belongs to the caller.
		using (AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			return unity.GetStatic<AndroidJavaObject> ("currentActivity");
		}
	}

	public static AndroidJavaClass getZenrenoUtils ()
	{
		return new AndroidJavaClass ("com.talrito.iwawautils.ZenrenoUtils");
	}
}
