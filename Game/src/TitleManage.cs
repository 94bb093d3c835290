using UnityEngine;

/// <summary>
/// The title scene's script on its main camera: the buttons' animation events start the next
/// button's animation through it.
/// </summary>
public class TitleManage : MonoBehaviour {

	public GameObject btnMemoryMode;
	public GameObject btnLogicMode;

	public void BtnMemoryModeAnimStart()
	{
		btnMemoryMode.animation.Play();
	}

	public void BtnLogicModeAnimStart()
	{
		btnLogicMode.animation.Play();
	}
}
