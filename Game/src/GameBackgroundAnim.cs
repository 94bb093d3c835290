/*
 * Hides 22 scene objects at start, then reveals them one at a time each time backgroundAnimUpdate
 * is called. backgroundAnimStop shows whatever is still hidden among the first 13 and ends the
 * run. GameManage waits for IsPlaying to turn false before its first round. Entries 13 to 21 stay
 * hidden here, and GameManage shows them later.
 */
using UnityEngine;

public class GameBackgroundAnim : MonoBehaviour {
	private bool isPlaying;
	
	private int objIndex;
	/// <summary>
	/// The array order is the reveal order, and both step methods use these indices directly.
	/// </summary>
	private GameObject[] objList;
	
	// Use this for initialization
	void Start () {
		isPlaying = true;
		
		objIndex = 0;
		
		objList = new GameObject[22];
		objList[0] = GameObject.Find("backgroundObj/ground");
		objList[1] = GameObject.Find("backgroundObj/hills/hill1");
		objList[2] = GameObject.Find("backgroundObj/hills/hill2");
		objList[3] = GameObject.Find("backgroundObj/trees/tree1");
		objList[4] = GameObject.Find("backgroundObj/trees/tree2");
		objList[5] = GameObject.Find("backgroundObj/rainbow");
		objList[6] = GameObject.Find("backgroundObj/clouds/cloud1");
		objList[7] = GameObject.Find("backgroundObj/clouds/cloud2");
		objList[8] = GameObject.Find("backgroundObj/clouds/cloud3");
		objList[9] = GameObject.Find("scoreBar");
		objList[10] = GameObject.Find("props/box");
		objList[11] = GameObject.Find("boxCoverAnim");
		objList[12] = GameObject.Find("props/character");
		objList[13] = GameObject.Find("props/boxCover");
		objList[14] = GameObject.Find("frames/frame1");
		objList[15] = GameObject.Find("frames/frame2");
		objList[16] = GameObject.Find("frames/frame3");
		objList[17] = GameObject.Find("frames/frame4");
		objList[18] = GameObject.Find("answers/answer1");
		objList[19] = GameObject.Find("answers/answer2");
		objList[20] = GameObject.Find("answers/answer3");
		objList[21] = GameObject.Find("answers/answer4");
		
		for (int i = 0; i < objList.Length; i++)
		{
			// Every path must be found, since each entry is used without a null check.
			objList[i].renderer.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Each call shows the next entry, except that at index 3 one call shows both 3 and 4. Entries
	/// 6 and 7 also start their own animation.
	/// </summary>
	void backgroundAnimUpdate()
	{
		if (objIndex == 3)
			objList[objIndex++].renderer.enabled = true;

		objList[objIndex].renderer.enabled = true;

		if ((objIndex == 6) || (objIndex == 7))
			objList[objIndex].animation.Play();
			
		objIndex ++;
	}

	void backgroundAnimStop()
	{
		isPlaying = false;

		if (GameManage.mode == GameManage.gameMode.logic)
		{
			// In logic mode, entries 11 and 13 get the colorBoxCover images, so they match the
			// colorBoxCover animations GameManage plays in that mode.
			exSprite spriteComponent = objList[11].GetComponent<exSprite>();
			int index = spriteComponent.atlas.GetIndexByName("colorBoxCover_0");
			spriteComponent.SetSprite(spriteComponent.atlas, index, false);
			
			spriteComponent = objList[13].GetComponent<exSprite>();
			index = spriteComponent.atlas.GetIndexByName("colorBoxCover_5");
			spriteComponent.SetSprite(spriteComponent.atlas, index, false);
		}
		
		// Shows everything from the current step up to index 12, however many step calls have
		// already happened.
		for (int i = objIndex; i < 13; i++)
		{
			objList[i].renderer.enabled = true;
		}
		com_public.InitStancePause();
	}

	public bool IsPlaying
	{
		get
		{
			return isPlaying;
		}
	}
}
