/*
 * Pause-menu buttons whose type field picks the action: resume, restart or return to the title. A
 * click plays a sound, then a coroutine waits a few frames before the chosen action runs. A static
 * flag shared by every instance blocks further clicks until that action has run.
 */
using UnityEngine;
using System.Collections;

public class com_pause_btn : LORVEVIK_Button {
    public enum PauseBtnType
    {
        NoneType,
        ReturnType,
        ReStartType,
        GoOnType,
		MainBtnType,
    }

	public string clickImage;
    public PauseBtnType type;
    private com_public pSingleton = com_public.getSingleton();
    
    /// <summary>
    /// Static, so the first click on any pause button locks out all of them until HandleButtonclick
    /// sets the flag back to true.
    /// </summary>
    static private bool clickdownflag = true;
	// Use this for initialization
	void Start () {

        RegisterEvent(clickImage, 2);
	}

    public override void onClickup()
    {
                if (!clickdownflag)
                {
                        return;
                }
                clickdownflag = false;
                float _time = com_sound.common_PlaySound("U_074", true);
                StartCoroutine(WaitingForOver(_time)); 
    }

    IEnumerator WaitingForOver(float sec)
    {
        // The loop yields nine frames, i running from 1 to 9, before the action runs; sec is not
        // read.
        for (int i = 1; i < 10; i++)
        {
            yield return 0;
        }
        HandleButtonclick();
    }

    void HandleButtonclick() {
            switch (type)
            {
			// MainBtnType, NoneType and any other value do nothing here, but they still re-arm the
			// flag and set GameRunning below.
			case PauseBtnType.MainBtnType:
			{
				break;
			}
                case PauseBtnType.ReturnType:
                    {
						com_public.setTimeOne();
						pSingleton.setReturnTitle();
                        if (com_public.CC_ISNEEDLOAD)
                        {
                            Application.LoadLevel(pSingleton.titleLevel);
                        }
                        break;
                    }
		
                case PauseBtnType.ReStartType:
                    {
						com_public.setTimeOne();
						pSingleton.setRestartGame();
                        if (com_public.CC_ISNEEDLOAD)
                        {
                            // The restart reloads whichever level is loaded now, and only when
                            // CC_ISNEEDLOAD is set.
                            Application.LoadLevel(Application.loadedLevel);
                        }
                        break;
                    }
                case PauseBtnType.GoOnType:
                    {
						com_public.setTimeOne();
						com_public.setGameResume();
						com_public.InitStancePause();
                        break;
                    }
                default:
                    break;
            }
            // This runs for every type, so clicks work again and the touch state goes back to
            // GameRunning once any action finishes.
            clickdownflag = true;
        LORVEVIK_TouchUpdate.setGameState(LORVEVIK_GameState.GameRunning);
    }
}
