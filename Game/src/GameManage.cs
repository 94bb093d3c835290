/*
 * Runs one ten-round game. Each round shows a character in a box, closes the cover and rotates the
 * box, then asks the player which of four rotated answer images matches the character's final
 * facing. Update drives a state machine (idle, init, close, spin, play, open, score). Its timing
 * is measured from the shared field time, which each step resets. The static mode, set by the
 * title buttons before this scene loads, chooses between short random quarter-turns (memory) and
 * one long fast spin (logic). Pause and resume come through com_public callbacks and fade the
 * music, and the state machine does not advance while paused.
 */
using UnityEngine;

public class GameManage : MonoBehaviour {
	
	private enum gameState
    {
        idle = 0,
		init = 1,
        close = 2,
        spin = 3,
		play = 4,
		open = 5,
		score = 6
    }
	
	/// <summary>
	/// Static, so the choice made on the title scene survives the scene load.
	/// </summary>
	public static gameMode mode = gameMode.memory;
	
	private gameState state;
	
	private float time;
	
	private int level;
	private int rightNum;
	
	private bool levelInited;
	
	/// <summary>
	/// Frame pressed during play; -1 means the press hit no frame.
	/// </summary>
	private int curAnswerIndex = -1;
	/// <summary>
	/// curCharacter is 0 or 1 and picks the sprite pair. curCharacterDir is a quarter-turn count
	/// 0-3 until EnterPlayMode folds both into one value 0-7.
	/// </summary>
	private int curCharacter;
	private int curCharacterDir;
	/// <summary>
	/// Each answer slot's 0-7 value; characterDirUsedFlag keeps the four distinct within a round.
	/// </summary>
	private int[] answerCharacterDir = new int[] { 0, 1, 2, 3 };
	private bool[] characterDirUsedFlag = new bool[8];
	
	private bool spinEnable;
	/// <summary>
	/// Degrees per second, plus the target and accumulated rotation of the current spin; the sign
	/// gives the direction.
	/// </summary>
	private float spinSpeed;
	private float curSpinAngles;
	private float totalSpinAngles;
	private int curSpinTime;
	private int minSpinTimes;
	private int maxSpinTimes;
	
	private int bee1AtlasIndex;
	private int bee2AtlasIndex;
	private int squirrel1AtlasIndex;
	private int squirrel2AtlasIndex;
	
	private int frame1AtlasIndex;
	private int frame2AtlasIndex;
	
	private int face0AtlasIndex;
	
	public exAtlas resAtlas;
	
	public GameObject facePreb;
	
	private GameBackgroundAnim backgroundAnimScript;
	
	private AudioSource backgroundAudio;
	public AudioClip moveAudioClip;
	public AudioClip rightAudioClip;
	public AudioClip wrongAudioClip;
	
	private GameObject propsObj;
	private GameObject boxCoverObj;
	private GameObject boxCoverAnimObj;
	private GameObject characterObj;
	private GameObject[] framesObj;
	private GameObject[] answersObj;
	
	private GameObject faceObj;
	
	private exSpriteAnimation boxCoverAnim;
	/// <summary>
	/// isPausing and isResuming drive the music fades; timeTick is the real-time start of the
	/// fade-out.
	/// </summary>
	private bool isPausing;
	private bool isResuming;
	private float timeTick;
	
	private bool isGameOver;

	// Use this for initialization
	void Start () {
		state = gameState.idle;
		
		time = Time.time;
		
		level = 0;

		rightNum = 0;
		
		levelInited = false;
		
		bee1AtlasIndex = resAtlas.GetIndexByName("bee_0");
		bee2AtlasIndex = resAtlas.GetIndexByName("bee_1");
		squirrel1AtlasIndex = resAtlas.GetIndexByName("squirrel_0");
		squirrel2AtlasIndex = resAtlas.GetIndexByName("squirrel_1");
		
		frame1AtlasIndex = resAtlas.GetIndexByName("square_0");
		frame2AtlasIndex = resAtlas.GetIndexByName("square_1");

		face0AtlasIndex = resAtlas.GetIndexByName("face_0");

		GameObject backgroundObj = GameObject.Find("backgroundObj");
		backgroundAnimScript = backgroundObj.GetComponent<GameBackgroundAnim>();
		backgroundAudio = backgroundObj.GetComponent<AudioSource>();
		
		propsObj = GameObject.Find("props");
		boxCoverObj = GameObject.Find("props/boxCover");
		boxCoverAnimObj = GameObject.Find("boxCoverAnim");
		characterObj = GameObject.Find("props/character");
		boxCoverAnim = boxCoverAnimObj.GetComponent<exSpriteAnimation>();
		
		framesObj = new GameObject[4];
		answersObj = new GameObject[4];
		
		for(int i = 0; i < 4; i++)
		{
			framesObj[i] = GameObject.Find("frames/frame" + (i + 1));
			answersObj[i] = GameObject.Find("answers/answer" + (i + 1));
		}

		LORVEVIK_TouchUpdate.InitStance();
		
		com_public.setGameResolution(1024f, 768f);
		com_public.setGameReturnLevel(0);
		com_public.setPauseFunc(this.gameObject, "OnGamePause");
		com_public.setResumeFunc(this.gameObject, "OnGameResume");
		
		LORVEVIK_Input.InitLORVEVIK_Input();
	}
	
	// Update is called once per frame
	void Update () {
		// Escape toggles pause until the final score is shown, and the frame ends here, so no game
		// logic runs on the toggling frame.
		if (Input.GetKeyDown (KeyCode.Escape) && !isGameOver)
		{
			if (!com_public.IsPause())
			{
				com_public.setGamePause();
				com_public.InitPauseView();
			}
			else
			{
				com_public.setTimeOne();
				com_public.setGameResume();
				com_public.InitStancePause();
			}
			return;
		}

		if (com_public.IsPause())
		{
		    if (isPausing)
		    {
		        // Real time keeps advancing whatever Time.timeScale is. Volume falls linearly over
		        // 0.2 s (at 0.1 s it is 1 - 5 × 0.1 = 0.5), then the music is paused.
		        if (Time.realtimeSinceStartup - timeTick < 0.2f)
		        {
		            backgroundAudio.volume = 1.0f - 5.0f * (Time.realtimeSinceStartup - timeTick);
		        }
		        else
		        {
		            isPausing = false;
		            timeTick = 0;
		            backgroundAudio.Pause();
		        }
		    }
			return;
		}
		
		if (isResuming)
		{
		    // Fades in at 5 per second, reaching full volume about 0.2 s after silence.
		    backgroundAudio.volume += Time.deltaTime * 5.0f;
		    if (backgroundAudio.volume >= 1.0f)
		    {
		        backgroundAudio.volume = 1.0f;
		        isResuming = false;
		    }
		}
		
		// A round starts only after the background reveal has ended and 2 s have passed since time
		// was last reset (at scene start or after the previous score).
		if (!levelInited && !backgroundAnimScript.IsPlaying && (Time.time - time > 2))
		{
			LevelInit();
		}
		
		
		if (state == gameState.init)
		{
			// The character stays visible 2 s before the cover closes.
			if (Time.time - time > 2)
			{
				state = gameState.close;
				if (mode == gameMode.logic)
				{
					boxCoverAnim.Play("colorBoxCoverCloseAnim");
				}
				else
				{
					boxCoverAnim.Play("boxCoverCloseAnim");
				}
			}
		}
		else if (state == gameState.close)
		{
			if (!boxCoverAnim.IsPlaying(""))
			{
				BoxCoverCloseAnimStopProc();
			}
		}
		else if (state == gameState.spin)
		{
			BoxSpinProc();
		}
		else if (state == gameState.play)
		{
			PlayModeProc();
		}
		else if (state == gameState.open)
		{
			if (!boxCoverAnim.IsPlaying(""))
			{
				BoxCoverOpenAnimStopProc();
			}
		}
		else if (state == gameState.score)
		{
			if (!faceObj.animation.isPlaying)
			{
				ScoreAnimStopProc();
			}
		}
	}

	/// <summary>
	/// Called through com_public, which Start registers by method name.
	/// </summary>
	private void OnGamePause()
	{
	    isPausing = true;
	    isResuming = false;
	    timeTick = Time.realtimeSinceStartup;
	}
	
	private void OnGameResume()
	{
	    isPausing = false;
	    isResuming = true;
		
	    if (!backgroundAudio.isPlaying)
	    {
	        backgroundAudio.Play();
	    }
	}

	/// <summary>
	/// Starts a round. Memory-mode spin counts grow with level: levels 0-2 make 2-3 turns, 3-6 make
	/// 3-5, and 7 and up make 4-6. The character and its facing are picked at random.
	/// </summary>
	private void LevelInit()
	{
		state = gameState.init;
		
		time = Time.time;
		
		levelInited = true;
		
		curSpinTime = 0;
		
		if (level < 3)
		{
			minSpinTimes = 2;
			maxSpinTimes = 3;
		}
		else if (level < 7)
		{
			minSpinTimes = 3;
			maxSpinTimes = 5;
		}
		else
		{
			minSpinTimes = 4;
			maxSpinTimes = 6;
		}
		
        propsObj.transform.eulerAngles = Vector3.zero;
        characterObj.transform.eulerAngles = Vector3.zero;

		int tempCurCharacterDir;
		
		// Early logic rounds use only 1, 3, 5 or 7, which SetCharacterDir turns into quarter-turn
		// 1 or 3 of either character (rotation 270° or 90°).
		if (mode == gameMode.logic && level < 3)
		{
			switch (Random.Range(0, 4))
			{
				case 0: tempCurCharacterDir = 1; break;
				case 1: tempCurCharacterDir = 5; break;
				case 2: tempCurCharacterDir = 7; break;
				case 3: tempCurCharacterDir = 3; break;
				default: tempCurCharacterDir = 1; break;
			}
		}
		else
		{
			tempCurCharacterDir = Random.Range(0, 8);
		}
		
		SetCharacterDir(tempCurCharacterDir);

        // The previous round's frames and answers stay hidden until EnterPlayMode.
        for (int i = 0; i < 4; i++)
        {
			framesObj[i].renderer.enabled = false;
			answersObj[i].renderer.enabled = false;
        }
	}
	
	private void BoxCoverCloseAnimStopProc()
	{
		state = gameState.spin;
		
		time = Time.time;
		
		spinEnable = false;
		
		// Swaps the animated cover for the static one under props, which rotates with the box.
		boxCoverAnimObj.renderer.enabled = false;
		boxCoverObj.renderer.enabled = true;
	}
	
	private void EnterPlayMode()
	{
		state = gameState.play;
		
		for (int i = 0; i < 8; i++)
		{
			characterDirUsedFlag[i] = false;
		}

		// Folds the character into one index; for example, character 1 facing 2 gives 6.
		curCharacterDir += curCharacter * 4;

		// Slots 0-2 get distinct random values 0-7. At slot 3, if the correct value was not drawn,
		// it goes into slot 3 or into a random slot whose old value moves to slot 3. If it was
		// already drawn, slot 3 gets another distinct value. Either way the four are distinct and
		// include the answer.
		for (int i = 0; i < 4; i++)
		{
			if (i == 3 && !characterDirUsedFlag[curCharacterDir])
			{
				if (Random.Range(0, 2) == 0)
				{
					answerCharacterDir[i] = curCharacterDir;
				}
				else
				{
					int index = Random.Range(0, 4);
					answerCharacterDir[i] = answerCharacterDir[index];
					answerCharacterDir[index] = curCharacterDir;
				}
				
				characterDirUsedFlag[curCharacterDir] = true;

				break;
			}
			else
			{
				do
				{
					answerCharacterDir[i] = Random.Range(0, 8);
				}
				while (characterDirUsedFlag[answerCharacterDir[i]]);

				characterDirUsedFlag[answerCharacterDir[i]] = true;
			}
		}

		curAnswerIndex = 0;

		for (int i = 0; i < 4; i++)
		{
			int index = answerCharacterDir[i];

			// Values 4-7 use the second character's sprite with the same quarter-turns as 0-3.
			// Rotation is 360 - turns × 90, so 6 gives 180°.
			if (index > 3)
			{
				index -= 4;

				answersObj[i].GetComponent<exSprite>().SetSprite(resAtlas, squirrel1AtlasIndex, false);
			}
			else
			{
				answersObj[i].GetComponent<exSprite>().SetSprite(resAtlas, bee1AtlasIndex, false);
			}

			answersObj[i].transform.eulerAngles = new Vector3(0, 0, 360 - index * 90);
		}

		for (int i = 0; i < 4; i++)
		{
			framesObj[i].renderer.enabled = true;
			answersObj[i].renderer.enabled = true;
		}
	}

	/// <summary>
	/// Between spins it waits 0.5 s, then either starts the next spin or enters play. During a spin
	/// it rotates props by speed × deltaTime each frame.
	/// </summary>
	private void BoxSpinProc()
	{
		if (!spinEnable)
		{
			if ((Time.time - time > 0.5f) || Mathf.Approximately(Time.time - time, 0.5f))
			{
				if (mode == gameMode.memory)
				{
					// Once minSpinTimes is reached there is an even chance to stop each time, and
					// at maxSpinTimes it always stops.
					if (curSpinTime >= maxSpinTimes || (curSpinTime >= minSpinTimes && Random.Range(0, 2) == 0))
					{
						EnterPlayMode();
					}
					else
					{
						spinEnable = true;

						curSpinAngles = 0;

						// A +90° z turn lowers the facing by one quarter-turn, (d + 3) % 4, and
						// -90° raises it by one. This matches the 360 - d × 90 sprite rotation.
						if (Random.Range(0, 2) == 1)
						{
							spinSpeed = 150;
							totalSpinAngles = 90;
							
							curCharacterDir = (curCharacterDir + 3) % 4;
						}
						else
						{
							spinSpeed = -150;
							totalSpinAngles = -90;
							
							curCharacterDir = (curCharacterDir + 1) % 4;
						}
						
						curSpinTime ++;
					}
				}
				else
				{
					// Logic mode makes one spin after 3 s, then enters play after the usual 0.5 s
					// wait.
					if (curSpinTime >= 1)
					{
						EnterPlayMode();
					}
					else if ((Time.time - time > 3) || Mathf.Approximately(Time.time - time, 3))
					{
						spinEnable = true;

						curSpinAngles = 0;
						spinSpeed = -2 * 360;

						// A random whole number of clockwise quarter-turns: at least two full
						// turns, plus one more full turn for every three levels. At level 0 a draw
						// of 1000 gives 1000 / 90 = 11, so -990.
						totalSpinAngles = -((int)(Random.Range(2 * 360f + (level/3) * 360f, 1152f + (level/3) * 360f) / 90) * 90);
						
						// C# % keeps the dividend's sign: -990 % 360 = -270 and -270 / 90 = -3, so
						// the facing becomes (d + 3) % 4, never negative.
						curCharacterDir = (curCharacterDir - (int)(totalSpinAngles % 360 / 90)) % 4;
						
						curSpinTime ++;
					}
				}
			}
		}
		else
		{
			if (spinEnable)
			{
				float angles = spinSpeed * Time.deltaTime;
				
				curSpinAngles += angles;
				
				// On the frame that reaches or passes the target, the step is cut to what remains.
				// The total turn then equals totalSpinAngles exactly, and the 0.5 s wait restarts.
				if ((Mathf.Abs(curSpinAngles) > Mathf.Abs(totalSpinAngles)) ||
					Mathf.Approximately(curSpinAngles, totalSpinAngles))
				{
					time = Time.time;
					
					spinEnable = false;
					angles = totalSpinAngles - (curSpinAngles - angles);
				}
				
				propsObj.transform.eulerAngles += new Vector3(0, 0, angles);
			}
		}
	}
	
	private void EnterBoxOpenMode()
	{
		state = gameState.open;
		
		boxCoverObj.renderer.enabled = false;
		boxCoverAnimObj.renderer.enabled = true;
		
		if (mode == gameMode.logic)
		{
			boxCoverAnim.Play("colorBoxCoverOpenAnim");
		}
		else
		{
			boxCoverAnim.Play("boxCoverOpenAnim");
		}
	}
	
	private void PlayModeProc()
	{
		// A choice needs a press and a release on the same frame. Releasing elsewhere only clears
		// the highlight.
		if (Input.GetMouseButtonDown(0))
		{
			curAnswerIndex = -1;
			
			for (int i = 0; i < 4; i++)
			{
				Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (framesObj[i].collider.Raycast(r, out hit, 1000))
				{
					curAnswerIndex = i;
					framesObj[i].GetComponent<exSpriteAnimation>().SetFrame("frameSelectedAnim", 1);
					break;
				}
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			if (curAnswerIndex == -1)
			{
				return;
			}
			
			Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (framesObj[curAnswerIndex].collider.Raycast(r, out hit, 1000))
			{
				EnterBoxOpenMode();
				audio.PlayOneShot(moveAudioClip);
			}

			framesObj[curAnswerIndex].GetComponent<exSpriteAnimation>().SetFrame("frameSelectedAnim", 0);
		}
	}
	
	private void BoxCoverOpenAnimStopProc()
	{
		state = gameState.score;
		
		// One face per round, 80 units further right each level: level 0 sits at x -359 and level
		// 9 at 361. A wrong answer swaps it to face_0; a right one keeps the prefab's sprite.
		faceObj = (GameObject)Instantiate(facePreb, new Vector3(-359 + level * 80, 333, -1), Quaternion.identity);

		if (answerCharacterDir[curAnswerIndex] == curCharacterDir)
		{
			rightNum ++;
			audio.PlayOneShot(rightAudioClip);
		}
		else
		{
			faceObj.GetComponent<exSprite>().SetSprite(resAtlas, face0AtlasIndex, false);
			audio.PlayOneShot(wrongAudioClip);
		}
	}
	
	private void ScoreAnimStopProc()
	{
		state = gameState.idle;
		
		level ++;
		
		// After ten rounds the rank comes from right answers: 7+ gives 3 and 2, 5-6 gives 2 and 1,
		// 1-4 gives 1 and 0, and none gives 0 and -1. The total is 100 per right answer, so 6
		// right gives 600.
		if (level >= 10)
		{
			int rankImageIndex;
			int rankIntegral;
			int total;
			
			if (rightNum >= 7)
			{
				rankImageIndex = 3;
				rankIntegral = 2;
			}
			else if (rightNum >= 5)
			{
				rankImageIndex = 2;
				rankIntegral = 1;
			}
			else if (rightNum > 0)
			{
				rankImageIndex = 1;
				rankIntegral = 0;
			}
			else
			{
				rankImageIndex = 0;
				rankIntegral = -1;
			}
			
			total = rightNum * 100;
			
			backgroundAudio.Stop();
			
			com_public.setTitleFunc(null, null);
			com_public.setRestartFunc(null, null);
			com_public.InitStanceScore(rankImageIndex, rankIntegral, total);
			isGameOver = true;
		}
		else
		{
			// Resetting time and levelInited lets Update start the next round 2 s later.
			time = Time.time;
			
			levelInited = false;
		}
	}
	
	private void SetCharacterDir(int dir)
	{
		// Values 0-3 select character 0 and values 4-7 character 1, with the same four
		// quarter-turns. Any other value changes nothing.
		if (dir < 0 || dir > 7)
		{
			return;
		}

		if (dir < 4)
		{
			curCharacter = 0;
			
			curCharacterDir = dir;

			characterObj.GetComponent<exSprite>().SetSprite(resAtlas, bee2AtlasIndex, false);
		}
		else
		{
			curCharacter = 1;
			
			curCharacterDir = dir - 4;
			
			characterObj.GetComponent<exSprite>().SetSprite(resAtlas, squirrel2AtlasIndex, false);
		}

		// For example, quarter-turn 1 gives a z rotation of 270.
		characterObj.transform.eulerAngles = new Vector3(0, 0, 360 - curCharacterDir * 90);
	}

    public enum gameMode
    {
        memory = 0,
        logic = 1
    }
}
