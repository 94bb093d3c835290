using UnityEngine;
using System.Collections;

public class com_score_btn : LORVEVIK_Button 
{
	/// <summary>
	/// Static, so one press locks every score button until the clicked action has finished or the
	/// button is destroyed.
	/// </summary>
	static bool clickdownflag = true;
	public string image;
	public enum ComScoreBtnType
	{
		type_none = 0,
		type_return = 1,
		type_restar = 2,
		type_max = 3
	}
	public ComScoreBtnType btntype = ComScoreBtnType.type_none;
	com_public pSingleton = com_public.getSingleton();
	void Start () 
	{
		// Sets the pressed image through the LORVEVIK_Button base.
		this.RegisterEvent(image,2);
	}
	void OnDestroy()
	{
		// A level load can end the wait below before it releases the lock.
		clickdownflag = true;
	}
	void Update()
	{
		// Hardware back on Android and Backspace in the Windows editor both act as the return
		// button, and only for the return-type button.
		if(Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyDown( KeyCode.Escape ))
			{
                HandleEscKeycode();
			}
		}
		else if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			if( Input.GetKeyDown( KeyCode.Backspace) )
			{
				HandleEscKeycode();
			}
		}
	}

    private void HandleEscKeycode()
    {
        if(btntype == ComScoreBtnType.type_return)
        {
            Debug.Log("onScore KeyBack");
            OnBackResponse();
        }
    }
    public override void onClickup()
    {
        if (!clickdownflag)
            return;
        clickdownflag = false;
		// Passing true keeps the click sound playing through the level load that may follow.
		float sec = com_sound.common_PlaySound("U_074", true);
		this.StartCoroutine (WaitingForOver(sec));
    }

	IEnumerator WaitingForOver(float sec)
	{
		// Waits nine frames, not sec, so the press shows before the action; the frames still
		// advance while the time scale is zero.
		for (int i=1; i<10; i++) {
			yield return 0;		
		}
		HandleButtonclick ();
	}
	void HandleButtonclick ()
	{
		switch (btntype) {
		case ComScoreBtnType.type_return:
			OnBackResponse();
			break;
		case ComScoreBtnType.type_restar:
			// Restore the time scale first, or the reloaded level would start paused.
			com_public.setTimeOne ();
			pSingleton.setRestartGame ();
			if (com_public.CC_ISNEEDLOAD) {
				Application.LoadLevel (Application.loadedLevel);
			}
			break;
		default:
			break;
		}
		clickdownflag = true;
		LORVEVIK_TouchUpdate.setGameState(LORVEVIK_GameState.GameRunning);
	}

    private void OnBackResponse()
    {
        com_public.setTimeOne();
        pSingleton.setReturnTitle();
        if (com_public.CC_ISNEEDLOAD)
        {
            Application.LoadLevel(com_public.getSingleton().titleLevel);
        }
    }
}
