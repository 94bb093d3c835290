/*
 * A pause button that returns the game to the title screen, either when it is clicked or when the
 * platform's back key is pressed. OnEventEnable scales the button to the screen and places it in
 * the top-left corner.
 */
using UnityEngine;

public class com_pause : LORVEVIK_Button {
    public string clickimage;
	// Use this for initialization
	void Start () {
        RegisterEvent(clickimage, 1);
	}
	
	// Update is called once per frame
	void Update () {
        bool _flag = false;
        // Escape only counts on Android and Backspace only in the Windows editor; on any other
        // platform, only a click on the button triggers it.
        if (Application.platform == RuntimePlatform.Android) {
            if (Input.GetKeyDown(KeyCode.Escape)) _flag = true;
        }else if(Application.platform == RuntimePlatform.WindowsEditor){
            if (Input.GetKeyDown(KeyCode.Backspace)) _flag = true;
        }
        if (_flag) {
            Debug.Log("onPauseEnter KeyBack");
            OnBackHandle();
        }

	}
    
    public override void onClickup()
    {
        com_sound.common_PlaySound("U_073", true);
        OnBackHandle();
    }

    void OnBackHandle() {
        com_public.setTimeOne();
        com_public.getSingleton().setReturnTitle();
        // Without CC_ISNEEDLOAD, only setTimeOne and setReturnTitle run and no level is loaded.
        if (com_public.CC_ISNEEDLOAD) {
            Application.LoadLevel(com_public.getSingleton().titleLevel);
        }
    }

    public void OnEventEnable() { 
        float _width, _height;
        com_public.getSingleton().getScreen(out _width, out _height);
        // For example, a screen width of 2048 gives a scale of 2, so the button sits 110 units in
        // from the left and top edges, at x = -914.
        float _size = _width / 1024f;
        transform.localScale = new Vector3(_size, _size, 1);
        transform.localPosition = new Vector3(-(_width / 2 - 55 * _size), _height / 2 - 55 * _size, 5);
        LORVEVIK_TouchUpdate.setGameState(LORVEVIK_GameState.GameRunning);
    }

}
