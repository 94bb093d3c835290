/*
 * Drives the score panel that com_public builds. After setNumber stores a clamped word index, star
 * count and score, Start lays out the children, fades every child sprite in while the black
 * backdrop rises to half alpha, shows the word and the score digits, and starts the star chain.
 * Stars fly one at a time from points outside the panel to the placeholder stars, and each
 * placeholder is replaced by a burst animation on arrival. Through Invoke, touch input switches to
 * GamePauseing 0.8 s later and game time freezes 2.5 s later.
 */
using UnityEngine;

public class com_score_main : MonoBehaviour {
	
	public GameObject[] scoreStar;
	private GameObject scoreMain;
	public GameObject scoreBlack,scoreBg,scoreWord;
	public GameObject[] scoreNNN;
	public GameObject scoreBtn01,scoreBtn02;
	public GameObject com_star;
	public GameObject com_star_anim;
	/// <summary>
	/// Sprite components of the five digit objects, taken from scoreNNN in Start.
	/// </summary>
	exSprite[] scoreNum = new exSprite[5];
	public exAtlas text;
	exSprite[] childExsprite;
	float fadeSum,fadeCount;
	bool isfade=false;
	/// <summary>
	/// Never assigned, so the backdrop fades from alpha 0 up to deltaBlack.
	/// </summary>
	float srcBlack;
	float deltaBlack=0.5f;
	float BlackBeginFrame,BlackEndFrame;
	bool BlackIsFade=false;
	
	exSprite BlackExsprite;
	Vector3 starScaleXishu = Vector3.one;
	//主要用于数据
	int howmany_word=0;
	/// <summary>
	/// -1 means no stars, so SetStarOne plays the closing sound at once.
	/// </summary>
	int howmany_star=-1;
	int howmany_score=0;


    #region 属性
        /// <summary>
        /// Spawn points of the flying stars, added to the panel's world position in SetStarOne.
        /// </summary>
        Vector3[] StarBeginPos = { 
                                     new Vector3(-680, 290, -2f), 
                                     new Vector3(-560, 500, -2f),
                                     new Vector3(-222, 480, -2f),
                                 }; 
        /// <summary>
        /// Filled in Start with the world positions of the placeholder stars.
        /// </summary>
        Vector3[] StarEndPos = new Vector3[3];

        //文本层顺序
        string[] word_str = {"com_score_word_0",  //恭喜你得到
                                "com_score_word_1",//还需要过关
                                "com_score_word_2",//敬请期待
                                "com_score_word_3" };//研究生模式完成

        //字符串分层
        int[] num_wd = {26,  //0
                        12,  //1
                        28,  //2
                        24,  //3
                        28,  //4
                        24,   //5
                        26,  //6
                        28,  //7
                        28,  //8
                        26,};  //9
        string[] num_str = {"com_score_num_0",
                            "com_score_num_1",
                            "com_score_num_2",
                            "com_score_num_3",
                            "com_score_num_4",
                            "com_score_num_5",
                            "com_score_num_6",
                            "com_score_num_7",
                            "com_score_num_8",
                            "com_score_num_9",};
    #endregion

    #region Unity回调接口
        // Use this for initialization
        void Start () 
        {	
		    scoreMain = gameObject;
		    // Requires scoreNNN to hold five objects, each with an exSprite.
		    scoreNum[0] = scoreNNN[0].GetComponent<exSprite>();
		    scoreNum[1] = scoreNNN[1].GetComponent<exSprite>();
		    scoreNum[2] = scoreNNN[2].GetComponent<exSprite>();
		    scoreNum[3] = scoreNNN[3].GetComponent<exSprite>();
		    scoreNum[4] = scoreNNN[4].GetComponent<exSprite>();


		    scoreMain.transform.localPosition = new Vector3(0,0,10f);
		    scoreBg.transform.localPosition = new Vector3(0,0,0.01f);
		    scoreWord.transform.localPosition = new Vector3(0,110,0);
		    scoreBlack.transform.localPosition = new Vector3(0,0,0.02f);
		    scoreBtn01.transform.localPosition = new Vector3(-6,-156,0);
		    scoreBtn02.transform.localPosition = new Vector3(148,-129,0);
		    scoreStar[0].transform.localPosition = new Vector3(-112,-68,0);
		    scoreStar[1].transform.localPosition = new Vector3(-18,-42,0);
		    scoreStar[2].transform.localPosition = new Vector3(84,-42,0);
		    
		    //星星屏幕适配，添加屏幕尺寸数据引用
		    StarEndPos[0] = scoreStar[0].transform.position;
			// The end points are read as world positions after the placements above, so they
			// follow the panel's scale and placement; only the first one is moved 0.01 closer to
			// the camera.
			StarEndPos[0].z-=0.01f;
		    StarEndPos[1] = scoreStar[1].transform.position;
		    StarEndPos[2] = scoreStar[2].transform.position;
		    //改星星导致的位置屏幕适配
		    float setWidth,setHeight;
		    com_public pcom = com_public.getSingleton();
		    pcom.getScreen(out setWidth,out setHeight);
		    
		    
		    // Stars spawn at scale 3.5 and shrink toward this value; a 2048-wide screen gives 2.
		    starScaleXishu = new Vector3(setWidth/1024.0f,setWidth/1024.0f,1);
			
			//黑色背景屏幕适配
			setWidth /= 80;
 			setHeight /= 60;
			// A 1024x768 screen gives 12.8 + 3 = 15.8 on both axes.
			scoreBlack.transform.localScale = new Vector3(setWidth + 3,setHeight + 3,1);

		    
		    //参数
		    childExsprite = gameObject.GetComponentsInChildren<exSprite>();
		    BlackExsprite = scoreBlack.GetComponent<exSprite>();
		    
		    // InitFadeColor zeroes every child's alpha, the backdrop's included, and InitBlack
		    // then resets the backdrop to srcBlack; InitBlack needs BlackExsprite, which is set
		    // just above.
		    InitFadeColor(0.5f);
		    InitBlack(0.5f);
		    
		    //设置赋值
		    SetStarOne();
			SetScoreWord();
			SetScoreNum();
            //暂停操作
			Invoke("OnScorePause",2.5f);
			Invoke("OnKeyUsed",0.8f);
        }
		
		// Update is called once per frame
        void Update () 
        {	        
	        // Order matters: the fade writes every child's alpha, then updateBlackColor overwrites
	        // the backdrop's, so the backdrop ends at srcBlack + 0.5 and not at 1.
	        updateFadeColor();
	        updateBlackColor();
        }
    #endregion

    #region 淡入淡出
        void InitFadeColor(float time=0.3f)
        {
	        foreach(exSprite sp in childExsprite)
	        {
		        Color grbcolor = sp.color;
		        grbcolor.a = 0.0f;
		        sp.color = grbcolor;
	        }
	        isfade = true;
	        fadeCount = 0;
	        fadeSum = time;
        }
        /// <summary>
        /// fadeCount is clamped to fadeSum so that the last step sets alpha to exactly 1. With
        /// fadeSum 0.5, after 0.25 s p = CubicEaseOut(0.5) = 0.875.
        /// </summary>
        void updateFadeColor()
        {
	        if(!isfade)return;
	        fadeCount += Time.deltaTime;
	        if(fadeCount>=fadeSum)
	        {
		        fadeCount = fadeSum;
		        isfade = false;
	        }
	        float p = CubicEaseOut(fadeCount/fadeSum);
	        foreach(exSprite sp in childExsprite)
	        {
		        Color grbcolor = sp.color;
		        grbcolor.a = p;//比例
		        sp.color = grbcolor;
	        }
        }
	    void InitBlack(float time=0.3f)
        {
	        BlackBeginFrame=0;
	        BlackEndFrame = time;
	        BlackIsFade=true;
	        Color grbcolor = BlackExsprite.color;
	        grbcolor.a = srcBlack;
	        BlackExsprite.color = grbcolor;
        }
        void updateBlackColor()
        {
	        if(!BlackIsFade)return;
	        BlackBeginFrame+= Time.deltaTime;
	        if(BlackBeginFrame >=BlackEndFrame)
	        {
		        BlackBeginFrame = BlackEndFrame;
		        BlackIsFade = false;
	        }
	        // Halfway through, 0.875 * 0.5 gives alpha 0.4375.
	        float p = CubicEaseOut(BlackBeginFrame/BlackEndFrame) * deltaBlack;
	        Color grbcolor = BlackExsprite.color;
	        grbcolor.a = srcBlack + p;
	        BlackExsprite.color = grbcolor;
        }
    #endregion

    #region 接口
        //词汇化
        public void setNumber(int x,int y,int z)
        {
	        //限制值区间
	        if(x<0)	x=0;
	        else if(x>3)x=3;
        	
	        // Clamped so every value indexes safely: y = 5 becomes 2 (three stars), y = -3 becomes
	        // -1 (no stars), and z = 123456 becomes 99999, the largest value five digits can show;
	        // x is kept within the four entries of word_str.
	        if(y<-1)	y=-1;
	        else if(y>=3)y=2;
        	
	        if(z<0) 	z=0;
	        else if(z>99999)z=99999;
        	
	        howmany_word = x;
	        howmany_star = y;
	        howmany_score =z;
        }
    #endregion

    #region 功能实现
        //星星
        int star_ptr=0;
        /// <summary>
        /// Recursive chain: each star ends in OverStarOne, which starts the next one; the closing
        /// sound plays once star_ptr passes howmany_star.
        /// </summary>
        void SetStarOne()
        {
	        // star_ptr counts the stars already shown; once it passes howmany_star, the closing
	        // sound plays and the chain stops.
	        if(star_ptr > howmany_star)
	        {
		        com_sound.common_PlaySound("U_070");
		        return ;
	        }
	        int ptr = star_ptr;
	        // Spawns a copy of the star template at its start offset from the panel, facing the
	        // main camera.
	        GameObject go = Instantiate(com_star,StarBeginPos[ptr]+this.transform.position,Camera.main.transform.rotation) as GameObject;
	        go.transform.localScale = new Vector3(3.5f,3.5f,1);
	        go.transform.parent = this.transform;
	        com_moveto.InitMoveTo(go,StarEndPos[ptr],0.42f);
	        com_moveto.InitScaleTo(go,starScaleXishu,0.42f);
	        // Fires 0.01 s after the 0.42 s move and scale.
	        Invoke("OverStarOne",0.43f);
        }
        void OverStarOne()
        {
	        // Post-increment: this star's index is used here, and SetStarOne sees the next one.
	        int ptr = star_ptr++;
	        Destroy(scoreStar[ptr]);
	        (Instantiate(com_star_anim,StarEndPos[ptr],this.transform.rotation) as GameObject).SetActive(true);
	
	        // With howmany_star = 1, stars 0 and 1 fly in turn; after the second one lands,
	        // star_ptr 2 > 1 plays U_070, and U_069 follows in the same call.
	        SetStarOne();
	        com_sound.common_PlaySound("U_069");
        }
        //文本
        void SetScoreWord()
        {
	        exSprite expt = scoreWord.GetComponent<exSprite>();
	        exAtlas eatl = expt.atlas;
	        // howmany_word, clamped to 0..3 by setNumber, chooses the word image.
	        expt.SetSprite(eatl,eatl.GetIndexByName(word_str[howmany_word]),false);
        }
        //数字排序
        void SetScoreNum()
        {
	        // Score 305 gives d = {0,0,3,0,5}. Digits 0 and 1 are hidden and ptr stops at 2, then
	        // xx runs 7, 32, 57 as the centres of 3, 0 and 5 using half-widths 12, 13 and 12.
	        int xx = -5;//初始数据

	        int num = howmany_score;
	        int ptr = 0; //为0是遍历每一个元素
	        int[] d = new int[5];//数据
	        d[0] = num/10000;
	        d[1] = num%10000/1000;
	        d[2] = num%1000/100;
	        d[3] = num%100/10;
	        d[4] = num%10;

	        //计算前导0
	        while(true)
	        {
		        if(d[ptr]>0)break;//当下标数等于零时才进行计算
		        scoreNum[ptr].enabled=false;
		        // Stops at index 4, so the last digit always shows; a score of 0 shows a single
		        // "0".
		        if(++ptr>=4)break;//将前4位的sprite都设为false,剩下一位ptr=4
	        }

	        for(int i=ptr;i<5;++i)
	        {
		        int j = d[i];
		        // Half the digit's width before and after it centres each digit in its slot;
		        // integer division halves 26 to 13.
		        xx += num_wd[j]/2;
		        scoreNum[i].transform.localPosition = new Vector3(xx,38,0);
		        scoreNum[i].SetSprite(text,text.GetIndexByName(num_str[j]),false);
		        xx += num_wd[j]/2;
	        }
        }
    #endregion
	void OnScorePause()
	{
		com_public.setTimeZero();
	}

	void OnKeyUsed()
	{
		LORVEVIK_TouchUpdate.setGameState(LORVEVIK_GameState.GamePauseing);
	}


    #region 动画内插
        /// <summary>
        /// Maps 0..1 to 0..1, rising fast and then slowing: 0 gives 0, 0.5 gives 0.875, and 1 gives
        /// 1.
        /// </summary>
        public static float CubicEaseOut (float p)
        {
	        float f = p - 1;
	        return f * f * f + 1;
        }
    #endregion
}
