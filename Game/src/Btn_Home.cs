using UnityEngine;

public class Btn_Home : LORVEVIK_Button {

	private bool quitFlag = false;

	// Use this for initialization
	void  Start () {
		RegisterEvent("com_pause_btn_9");
	}
	
	/// <summary>
	/// Sets the flag and turns touch off; the quit itself waits for Update.
	/// </summary>
	public override void onClickup () {
		Debug.Log("xxxxx");
		quitFlag = true;

		LORVEVIK_TouchUpdate.setGameState(LORVEVIK_GameState.GameNothing);
	}

	// Update is called once per frame
	void  Update () {
		if (quitFlag)
		{
			quitFlag = false;
			Application.Quit();
		}
	}

	/// <summary>
	/// Called by this button's animation event, to start the memory mode button's animation.
	/// </summary>
	void StartBtnMemoryModeAnim()
	{
		Camera.main.GetComponent<TitleManage>().BtnMemoryModeAnimStart();
	}

}
