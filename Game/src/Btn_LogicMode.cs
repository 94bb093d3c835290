/*
 * Title-screen button that selects logic mode. Touch input is enabled only 0.3 s after start. A
 * click stores the mode, plays this object's sound and loads scene 1 once the sound ends.
 */
using UnityEngine;
using System.Collections;

public class Btn_LogicMode : LORVEVIK_Button {
	
	private bool quitFlag = false;

	IEnumerator  Start () {
		RegisterEvent("btn_logicmode_1");

		yield return new WaitForSeconds(0.3f);

		TouchEnable ();
	}
	
	public override void onClickup () {

		quitFlag = true;

		GameManage.mode = GameManage.gameMode.logic;

		audio.Play();

		LORVEVIK_TouchUpdate.setGameState(LORVEVIK_GameState.GameNothing);
        
    }

	void Update()
	{
		if (quitFlag && audio.isPlaying==false)
		{
			quitFlag = false;
			Application.LoadLevel(1);
		}
	}
	void TouchEnable()
	{
		LORVEVIK_TouchUpdate.InitStance();
	}
}
