using UnityEngine;

public class RegisterCheck : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The Java call is made only on Android.
		if( Application.platform == RuntimePlatform.Android )
		{
            RegisterGame.RestartService();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
