/*
 * Lazily builds and holds the overlay laid over any level: a root with a depth-only camera far
 * from the scene, a pause button, a pause panel and a score panel, all cut from one atlas loaded
 * from Resources. One instance, reached through getSingleton, stores the screen size, the pause
 * flag with the time scale to restore, the level to return to, and GameObject/method-name pairs
 * that the pause, resume, title and restart actions reach through SendMessage. The Init methods
 * fetch or build an object, parent it under the root and hand it its data, and InitStancePause and
 * InitStanceScore also destroy the other overlays that exist. setGameResolution should run before
 * the pause panel or score panel is first built, because both read the stored size only when they
 * are created.
 */
using UnityEngine;

public class com_public
{
    /// <summary>
    /// Targets and method names for SendMessage; an action does nothing while either half of its
    /// pair is null.
    /// </summary>
    private GameObject pauseObj=null,resumeObj=null,titleObj=null,restartObj=null;
    private string pausefunc=null,resumefunc=null,titlefunc=null,restartfunc=null;
    public bool whetherfadeout{get;private set;}
    /// <summary>
    /// Level index that the score panel's return button loads when CC_ISNEEDLOAD is true; it is 0
    /// until setGameReturnLevel is called.
    /// </summary>
    public int titleLevel{ get; private set;}
    private bool ispause=false;

	/// <summary>
	/// Parents the pause button under the overlay root and lets its com_pause component initialize
	/// when it has one, then removes the pause panel and score panel if they exist. Unity reports
	/// destroyed objects as equal to null, so the getters rebuild them on their next use.
	/// </summary>
	public static void InitStancePause()
	{
		GameObject groot = getCommonRoot();
		GameObject pmain = getCommonPauseBtn();
		com_pause pack = pmain.GetComponent<com_pause>();
		// Assigning transform.parent keeps the world position, so the new child's local position
		// is relative to the root at (10000,10000) until a component sets localPosition.
		pmain.transform.parent = groot.transform;

        if (pack != null)
            pack.OnEventEnable();	//初始化对象相关数据

        if (common_PauseView != null)
            GameObject.Destroy(common_PauseView);

        if (common_Score != null)
            GameObject.Destroy(common_Score);
	}
	public static void setGameResolution(float w,float h)
	{
		com_public pack = com_public.getSingleton();
		pack.setScreen(w,h);
	}
	static void setGameFadeFlag(bool b)
	{
		com_public pack = com_public.getSingleton();
		pack.whetherfadeout = b;
	}
	public static void setGameReturnLevel(int level)
	{
		com_public pack = com_public.getSingleton();
		pack.titleLevel = level;
	}
	/// <summary>
	/// setNumber runs right after the panel is fetched and before com_score_main.Start, which reads
	/// the clamped values to choose the word, stars and digits. Calling it on a panel whose Start
	/// has already run only stores the new values.
	/// </summary>
	public static GameObject InitStanceScore(int word,int level,int score)
	{
		GameObject commonScore = getCommonScore();
		com_score_main csm = commonScore.GetComponent<com_score_main>();
		GameObject root = getCommonRoot();
		commonScore.transform.parent = root.transform;
		if(csm!=null)
		{
			csm.setNumber(word,level,score);
		}

		if(common_PauseBtn != null)
		{
			GameObject.Destroy(common_PauseBtn);
		}
		if(common_PauseView != null)
		{
			GameObject.Destroy(common_PauseView);
		}
		// com_score_main moves touch handling on to GamePauseing 0.8 s later through OnKeyUsed.
		LORVEVIK_TouchUpdate.setGameState(LORVEVIK_GameState.GameNothing);
		return commonScore;
	}
	/// <summary>
	/// Time scale saved by setTimeZero and restored by setTimeOne.
	/// </summary>
	float ptime = 1.0f;

	public static void setTimeZero()
	{
		com_public pack = com_public.getSingleton();
		// The guard keeps a second call from overwriting the saved scale with 0. With timeScale
		// 1.5, the first call stores 1.5 and sets 0, a second call returns early, and setTimeOne
		// restores 1.5.
		if(pack.ispause)return;
		pack.ptime = Time.timeScale;
		pack.ispause = true;
		Time.timeScale=0f;
	}
	public static void setTimeOne()
	{
		com_public pack = com_public.getSingleton();
		// Returns early when not paused, so timeScale is set from ptime only after a matching
		// setTimeZero.
		if(!pack.ispause)return;
		pack.ispause = false;
		Time.timeScale=pack.ptime;
	}
	public static bool getGameState()
	{
		com_public pack = com_public.getSingleton();
		return pack.ispause;
	}
	public static bool IsPause()
	{
		com_public pack = com_public.getSingleton();
		return pack.ispause;
	}
	public static void setPauseFunc(GameObject obj,string func)
	{
		com_public pack = com_public.getSingleton();
		pack.pauseObj = obj;
		pack.pausefunc = func;
	}
	public static void setResumeFunc(GameObject obj,string func)
	{
		com_public pack = com_public.getSingleton();
		pack.resumeObj = obj;
		pack.resumefunc = func;
	}
	public static void setTitleFunc(GameObject obj,string func)
	{
		com_public pack = com_public.getSingleton();
		pack.titleObj = obj;
		pack.titlefunc = func;
	}
	public static void setRestartFunc(GameObject obj,string func)
	{
		com_public pack = com_public.getSingleton();
		pack.restartObj = obj;
		pack.restartfunc = func;
	}
	/// <summary>
	/// Instance method, unlike the static action setters, so callers go through getSingleton; the
	/// restart action below works the same way.
	/// </summary>
	public void setReturnTitle()
	{
		if(titleObj != null && titlefunc != null)
		{
			titleObj.SendMessage(titlefunc);
		}
	}
	public void setRestartGame()
	{
		if(restartObj != null && restartfunc != null)
		{
			restartObj.SendMessage(restartfunc);
		}
	}
	/// <summary>
	/// Only forwards the message; it leaves ispause and Time.timeScale unchanged, as setGameResume
	/// does.
	/// </summary>
	public static void setGamePause()
	{
		com_public pack = com_public.getSingleton();
		if(pack.pauseObj != null && pack.pausefunc != null)
		{
			pack.pauseObj.SendMessage(pack.pausefunc);
		}
	}
	public static void setGameResume()
	{
		com_public pack = com_public.getSingleton();
		if(pack.resumeObj!=null && pack.resumefunc!=null)
		{
			pack.resumeObj.SendMessage(pack.resumefunc);
		}
	}
	/// <summary>
	/// scalemodulus is static although it is set here. A 2048-wide screen gives 2.0, which
	/// getCommonScore applies as the score panel's scale when it builds the panel.
	/// </summary>
	public void setScreen(float w,float h)
	{
		screenWidth = w;
		screenHeight= h;
		scalemodulus = screenWidth / 1024f;
	}
	float screenWidth = 1024f;
	float screenHeight = 768f;
	public void getScreen(out float w,out float h)
	{
		w = screenWidth;
		h = screenHeight;
	}
	
    private static float scalemodulus = 1f;
    private static com_public pSingleton = null;
	/// <summary>
	/// Private, so getSingleton is the only way to create the instance.
	/// </summary>
	private com_public()
	{
		whetherfadeout = false;
		titleLevel = 0;
		ispause = false;
	}
	/// <summary>
	/// Creates the instance on first use; every static helper in this class reaches the shared
	/// state through it.
	/// </summary>
	public static com_public getSingleton()
	{
		if(pSingleton == null)
			pSingleton = new com_public();
		return pSingleton;
	}
	
	private static GameObject common_root = null;
	public static GameObject GetCommonRoot()
	{
		return getCommonRoot();
	}
	/// <summary>
	/// Returns null until getCommonRoot has built the root, and again once the root has been
	/// destroyed, because Unity's null check treats a destroyed object as null.
	/// </summary>
	public static Camera GetCommonCamera()
	{
		if(common_root == null)
			return null;
		return common_camera;
	}

	/// <summary>
	/// Destroying the root also destroys every overlay parented under it. The static references
	/// then compare equal to null, so the next getter call rebuilds them.
	/// </summary>
	public static void DestroyPauseRoot()
	{
		if(common_root)
		{
			GameObject.Destroy(common_root);
		}
	}
	/// <summary>
	/// Depth 1 with a depth-only clear draws the overlay after cameras of lower depth without
	/// erasing their image. The root at (10000,10000) keeps the overlay's children apart from the
	/// scene content.
	/// </summary>
	private static GameObject getCommonRoot()
	{
		if(common_root==null)
		{
			common_root = new GameObject("common_root");
			Camera cam = common_root.AddComponent<Camera>();
			cam.depth=1.0f;
            cam.orthographic = true;
            cam.orthographicSize = 382f;
			cam.clearFlags = CameraClearFlags.Depth;
			common_camera = cam;
			common_root.transform.position = new Vector3(10000,10000,0);
		}
		return common_root;
	}


	//标记不允许跳转Level
	public static void setButtonNoUsed()
	{
		LORVEVIK_TouchUpdate.setGameState(LORVEVIK_GameState.GameNothing);
	}
	public static void SetDepth(float z_pause,float z_view,float z_score)
	{
	}
	private static Camera common_camera = null;
	public static void SetDepthPause(float z)
	{
	}
	public static void SetDepthView(float z)
	{
	}
	public static void SetDepthScore(float z)
	{
	}
	/// <summary>
	/// When false, the score buttons only send the title or restart message and leave any level
	/// load to the receiver.
	/// </summary>
	private static bool cc_isneedloadlevel = true;
	public static bool CC_ISNEEDLOAD{ get{ return cc_isneedloadlevel; }}
	public static void SetLoadLevelBool(bool flag)
	{
		cc_isneedloadlevel = flag;
	}

    private static exAtlas common_texture = null;
	/// <summary>
	/// Loads the "CommonAtlas" asset once and reuses it for every sprite built below.
	/// </summary>
	public static exAtlas getCommonTexture()
	{
		if(common_texture == null)
			common_texture = Resources.Load("CommonAtlas",typeof(exAtlas)) as exAtlas;
		return common_texture;
	}
	private static GameObject common_PauseBtn = null;
	/// <summary>
	/// Frame com_pause_btn_0 is the normal image and com_pause_btn_1 is handed to com_pause as the
	/// pressed image. The collider takes the sprite's width and height with 0.2 depth so touches on
	/// the sprite hit it.
	/// </summary>
	private static GameObject getCommonPauseBtn()
	{
		if(common_PauseBtn == null)
		{
			exAtlas atlas = getCommonTexture();
			GameObject mainobj = new GameObject("common_pause");
			exSprite sprite = mainobj.AddComponent<exSprite>();
			sprite.SetSprite(atlas,atlas.GetIndexByName("com_pause_btn_0"),false);
			com_pause compa = mainobj.AddComponent<com_pause>();
			compa.clickimage = "com_pause_btn_1";
			BoxCollider bc = mainobj.AddComponent<BoxCollider>();
			bc.center = Vector3.zero;
			bc.size = new Vector3(sprite.width,sprite.height,0.2f);
			common_PauseBtn = mainobj;
		}
		return common_PauseBtn;
	}
	private static GameObject common_PauseView = null;
	/// <summary>
	/// Builds the pause panel once: a main sprite, the return, restart and continue buttons, and a
	/// half-transparent black sprite, all children of one object.
	/// </summary>
	private static GameObject getCommonPauseView()
	{
		if(common_PauseView == null)
		{
			exAtlas atlas = getCommonTexture();
			GameObject obj = new GameObject("common_view");
			
			GameObject com_main = new GameObject("com_main");
			exSprite mainsp = com_main.AddComponent<exSprite>();
			mainsp.SetSprite(atlas,atlas.GetIndexByName("com_pause_btn_10"),false);
			
			GameObject com_return = new GameObject("com_return");
			addChildComponent(com_return,atlas,"com_pause_btn_0","com_pause_btn_1",
                com_pause_btn.PauseBtnType.ReturnType);
			
			GameObject com_restart = new GameObject("com_restart");
			addChildComponent(com_restart,atlas,"com_pause_btn_2","com_pause_btn_3",
                com_pause_btn.PauseBtnType.ReStartType);
			
			GameObject com_goon = new GameObject("com_goon");
			addChildComponent(com_goon,atlas,"com_pause_btn_4","com_pause_btn_5",
                com_pause_btn.PauseBtnType.GoOnType);
			
			GameObject black = new GameObject("black_prefab");
			exSprite bsp = black.AddComponent<exSprite>();
			bsp.SetSprite(atlas,atlas.GetIndexByName("com_pause_black"),false);
			// White tint at alpha 0.5 keeps the sprite's own colours and lets half of the scene
			// show through.
			bsp.color = new Color(1.0f,1.0f,1.0f,0.5f);
			
			com_main.transform.parent = obj.transform;
			com_return.transform.parent = obj.transform;
			com_restart.transform.parent = obj.transform;
			com_goon.transform.parent = obj.transform;
			black.transform.parent = obj.transform;
			
			com_return.transform.localPosition = new Vector3(-97,7,0);
			com_restart.transform.localPosition = new Vector3(-80,-73,0);
			com_goon.transform.localPosition = new Vector3(4,-88,0);
			// The overlay camera looks along +z, so the main sprite at z 0.01 and the black sprite
			// at 0.02 sit behind the buttons at z 0.
			com_main.transform.localPosition = new Vector3(0,0,0.01f);
            black.transform.localPosition=new Vector3(0, 0, 0.02f);
			
			com_public pack = com_public.getSingleton();
			float w,h;
			pack.getScreen(out w,out h);
			
			// Scales with the screen size stored at build time; 1024x768 gives 103.4 x 77.8.
			black.transform.localScale = new Vector3(w/10+ 1,h/10+1,1);
			
			// Added last so that InitPauseView can find it with GetComponent.
			obj.AddComponent<com_pause_main>();
			common_PauseView = obj;
		}
		return common_PauseView;
	}
    /// <summary>
    /// Each button gets its normal sprite, a collider sized to that sprite, and a com_pause_btn
    /// that holds the pressed image and the action type.
    /// </summary>
    private static void addChildComponent(GameObject greturn, exAtlas text,
        string image01, string image02, com_pause_btn.PauseBtnType type)
	{
		exSprite ex = greturn.AddComponent<exSprite>();
		ex.SetSprite(text,text.GetIndexByName(image01),false);
		BoxCollider bc = greturn.AddComponent<BoxCollider>();
		bc.size = new Vector3(ex.width,ex.height,0.2f);
		com_pause_btn cpb = greturn.AddComponent<com_pause_btn>();
		cpb.clickImage = image02;
        cpb.type = type;
	}
	/// <summary>
	/// Unlike the other Init methods, this one destroys no overlay. OnEventEnable then sets the
	/// panel's localPosition, since reparenting kept its world position.
	/// </summary>
	public static void InitPauseView()
	{
		GameObject groot = getCommonRoot();
		GameObject pview = getCommonPauseView();
		com_pause_main pack = pview.GetComponent<com_pause_main>();
		pview.transform.parent = groot.transform;

		if (pack != null)
			pack.OnEventEnable();
	}
	private static GameObject common_Score = null;
	/// <summary>
	/// Builds the score panel once. The order of scoreNNN is the digit order, from index 0 on the
	/// left to index 4 on the right, and com_score_main expects exactly five digits and three
	/// stars.
	/// </summary>
	private static GameObject getCommonScore()
	{
		if(common_Score == null)
		{
			GameObject mainobj = new GameObject("common_score");
			GameObject com_bg = addExsprite("com_score_bg");
			GameObject com_black = addExsprite("com_pause_black");
			GameObject com_word = addExsprite("com_score_word_0");
			
			GameObject com_num1 = addExsprite("com_score_num_1");
			GameObject com_num2 = addExsprite("com_score_num_2");
			GameObject com_num3 = addExsprite("com_score_num_3");
			GameObject com_num4 = addExsprite("com_score_num_4");
			GameObject com_num5 = addExsprite("com_score_num_5");
			
			GameObject com_star01 = addExsprite("com_score_ui_1");
			GameObject com_star02 = addExsprite("com_score_ui_1");
			GameObject com_star03 = addExsprite("com_score_ui_1");
			
			GameObject btn01 = addExsprite("com_score_btn_0");
			GameObject btn02 = addExsprite("com_score_btn_2");


			com_bg.transform.parent = mainobj.transform;
			com_black.transform.parent = mainobj.transform;
			com_word.transform.parent = mainobj.transform;
			com_num1.transform.parent = mainobj.transform;
			com_num2.transform.parent = mainobj.transform;
			com_num3.transform.parent = mainobj.transform;
			com_num4.transform.parent = mainobj.transform;
			com_num5.transform.parent = mainobj.transform;
			com_star01.transform.parent = mainobj.transform;
			com_star02.transform.parent = mainobj.transform;
			com_star03.transform.parent = mainobj.transform;
			btn01.transform.parent = mainobj.transform;
			btn02.transform.parent = mainobj.transform;
			
			com_score_main csm = mainobj.AddComponent<com_score_main>();
			csm.scoreBg = com_bg;
			csm.scoreBlack = com_black;
			csm.scoreBtn01 = btn01;
			csm.scoreBtn02 = btn02;
			csm.scoreWord = com_word;
			csm.scoreStar = new GameObject[3];
			csm.scoreStar[0] = com_star01;
			csm.scoreStar[1] = com_star02;
			csm.scoreStar[2] = com_star03;
			csm.scoreNNN = new GameObject[5];
			csm.scoreNNN[0] = com_num1;
			csm.scoreNNN[1] = com_num2;
			csm.scoreNNN[2] = com_num3;
			csm.scoreNNN[3] = com_num4;
			csm.scoreNNN[4] = com_num5;
			csm.text = getCommonTexture();
			csm.com_star = getCommonStarObj();
			csm.com_star_anim = getCommonStarAnim();
			
			addScoreButtonScript(btn01,"com_score_btn_1",com_score_btn.ComScoreBtnType.type_return);
			addScoreButtonScript(btn02,"com_score_btn_3",com_score_btn.ComScoreBtnType.type_restar);

            // Uses the scalemodulus from the last setScreen call made before the panel was first
            // built.
            mainobj.transform.localScale = new Vector3(scalemodulus, scalemodulus, 1f);
			common_Score = mainobj;
		}
		return common_Score;
	}
	/// <summary>
	/// Names the object after its atlas image and gives it a sprite of that image.
	/// </summary>
	private static GameObject addExsprite(string img)
	{
		GameObject obj = new GameObject(img);
		exSprite sp = obj.AddComponent<exSprite>();
		sp.SetSprite(getCommonTexture(),getCommonTexture().GetIndexByName(img),false);
		
		return obj;
	}
	/// <summary>
	/// Sizes the collider from the exSprite that addExsprite has already attached.
	/// </summary>
	private static void addScoreButtonScript(GameObject btn01,string image,com_score_btn.ComScoreBtnType type)
	{
		com_score_btn scon = btn01.AddComponent<com_score_btn>();
		scon.image = image;
		scon.btntype = type;
		
		BoxCollider bc = btn01.AddComponent<BoxCollider>();
		exSprite ex = btn01.GetComponent<exSprite>();
		bc.size = new Vector3(ex.width,ex.height,0.2f);		
	}
	private static GameObject common_starAnim = null;
	private static GameObject getCommonStarAnim()
	{
		if(common_starAnim == null)
		{
			exSpriteAnimClip clip = getCommonStarAnimClip();
			GameObject obj = new GameObject("com_anim");
			exSprite spr = obj.AddComponent<exSprite>();
			exSpriteAnimation ani = obj.AddComponent<exSpriteAnimation>();
			// Set as the default clip and played automatically, so each enabled copy starts the
			// clip on its own.
			ani.AddAnimation(clip);
			ani.defaultAnimation = clip;
			ani.playAutomatically = true;
			ani.enabled = true;
			// Parked off-screen and inactive because it only serves as a template for Instantiate;
			// the copies are switched on, play the clip and destroy themselves.
			obj.transform.position = new Vector3(-10000,-10000,0);
			obj.SetActive(false);
			
			common_starAnim = obj;
		}
		return common_starAnim;
	}
	private static exSpriteAnimClip common_StarAnimClip = null;
	/// <summary>
	/// Builds the star burst clip once from frames com_score_effect_5 through com_score_effect_10.
	/// Six frames of 0.1666667 s add up to the 1.0000002 s length set above.
	/// </summary>
	private static exSpriteAnimClip getCommonStarAnimClip()
	{
		if(common_StarAnimClip == null)
		{
			exAtlas atlas = getCommonTexture();
			exSpriteAnimClip clip = ScriptableObject.CreateInstance<exSpriteAnimClip>();
			clip.stopAction = exSpriteAnimClip.StopAction.Destroy;//Destroy(gameObject)
			clip.speed=3.3f;
			clip.length=1.0000002f;
			clip.name="common_animobj";
			for (int i=0; i<6; i++)
			{
				string str = "com_score_effect_"+(5+i);
				int index = atlas.GetIndexByName(str);
				exSpriteAnimClip.FrameInfo info = new exSpriteAnimClip.FrameInfo();
				info.atlas = atlas;
				info.index=index;
				info.length=0.1666667f;
				clip.frameInfos.Add(info);
			}
			common_StarAnimClip = clip;
		}
		return common_StarAnimClip;
	}
	private static GameObject common_StarObj=null;
	/// <summary>
	/// Template sprite left active at (-10000,-10000); com_score_main instantiates copies of it as
	/// the flying stars.
	/// </summary>
	private static GameObject getCommonStarObj()//用于动画载体
	{
		if(common_StarObj == null)
		{
			exAtlas atlas = getCommonTexture();
			GameObject obj = new GameObject("com_star");
			exSprite ons = obj.AddComponent<exSprite>();
			ons.SetSprite(atlas,atlas.GetIndexByName("com_score_effect_4"),false);
			obj.transform.position = new Vector3(-10000,-10000,0);
			common_StarObj = obj;
		}
		return common_StarObj;
	}
}
