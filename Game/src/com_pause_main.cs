/*
 * Pause panel component that com_public adds when it builds the pause view; OnEventEnable pins the
 * panel to the top right of the overlay camera, scales it by screen width over 1024, sets the
 * pause touch state and freezes time.
 */
using UnityEngine;

public class com_pause_main : MonoBehaviour
{
	Vector3 srcPosition,toPosition;
	public void OnEventEnable()
	{
		float sw,sh;
		com_public.getSingleton().getScreen(out sw,out sh);
		
		
		// For example, a 2048x1536 screen gives pw1024 = 2, so the panel sits at (884, 640, 5)
		// with scale 2.
		float pw1024 =  sw / 1024.0f;
		transform.localPosition = new Vector3(sw/2 - 70 * pw1024, sh/2 - 64 * pw1024, 5);
		transform.localScale = new Vector3(pw1024,pw1024, 1.0f);
		
		LORVEVIK_TouchUpdate.setGameState(LORVEVIK_GameState.GamePauseing);
		com_public.setTimeZero();
	}
	public void OnEventDisable()
	{
		if(gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
	}
}
