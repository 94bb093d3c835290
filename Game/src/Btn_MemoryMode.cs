/*
 * Title-screen button that selects memory mode. A click stores the mode in GameManage's static
 * field, plays its sound, then loads scene 1 once the sound has stopped.
 */
using UnityEngine;

public class Btn_MemoryMode : LORVEVIK_Button {
	
	private bool quitFlag = false;

	// Use this for initialization
	void  Start () {
		RegisterEvent("btn_memorymode_1");
	}
	
	public override void onClickup () {

		quitFlag = true;

		GameManage.mode = GameManage.gameMode.memory;

		audio.Play();

		LORVEVIK_TouchUpdate.setGameState(LORVEVIK_GameState.GameNothing);
		
	}

	// Update is called once per frame
	void  Update () {
		if (quitFlag && audio.isPlaying==false)
		{
			quitFlag = false;
			Application.LoadLevel(1);
		}
	}

	void StartBtnLogicModeAnim()
	{
		Camera.main.GetComponent<TitleManage>().BtnLogicModeAnimStart();
	}
}
