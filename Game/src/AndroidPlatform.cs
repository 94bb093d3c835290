using UnityEngine;

/// <summary>
/// 此类为Android端平台级的扩展（如：在Google Play 上打开指定应用的页面）
/// </summary>
public class AndroidPlatform
{

	/// <summary>
	/// 此方法为在Android Play 上指定APP的应用评论页面
	/// </summary>
	/// <param name="appid">Appid.</param>
	/// <param name="bundleId">Bundle identifier.</param>
	public static void OpenMarketForAppId (string appid, string bundleId)
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaClass intentObj = new AndroidJavaClass ("android.content.Intent");
			AndroidJavaClass uri = new AndroidJavaClass ("android.net.Uri");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
			
			AndroidJavaObject url = new AndroidJavaObject ("java.lang.String", "market://details?id=" + appid);
			
			// The Intent(action, uri) constructor is reached through JNI, and Uri.parse turns the
			// Java string into the Uri object that constructor takes.
			AndroidJavaObject intentParam = new AndroidJavaObject ("android.content.Intent", intentObj.GetStatic<AndroidJavaObject> ("ACTION_VIEW"), uri.CallStatic<AndroidJavaObject> ("parse", url));
			currentActivity.Call ("startActivity", intentParam);
		}
	}

}
