/*
 * Uses JNI to get Unity's current Android activity and pass it to ConnectionFromService on a newly
 * created Java object. Each using block releases its Java reference, and the method always returns
 * true.
 */
using UnityEngine;

public class RegisterGame {

		
	public static bool RestartService()
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using(AndroidJavaObject obj_Activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using(AndroidJavaObject obj_ConConnect = new AndroidJavaObject("com.talrito.registerlib.Pelrolia_ServiceConnect"))
                {
					obj_ConConnect.Call("ConnectionFromService",new object[]{obj_Activity});
                }
            }
        }
		
		return true;
	}

}
