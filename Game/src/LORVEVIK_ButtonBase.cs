/*
 * Turns touch events into button behaviour: a pressed image while the touch is on the button, and
 * onClickup when it is released there. RegisterEvent must run first, because it sets the ID
 * compared with LORVEVIK_TouchUpdate.HitID and both sprite indices.
 */
using UnityEngine;


public abstract class LORVEVIK_ButtonBase : LORVEVIK_TouchMono
{
	exAtlas text;
	exSprite sp;

	/// <summary>
	/// -1 means no image. Without an exSprite both stay -1 and no image swap happens.
	/// </summary>
	int index_src = -1;
	int index_cli = -1;
	
	int ID;
	
	bool reallyclick = false;
	
	public abstract void onHover();
	public abstract void onClickup();
	
	protected LORVEVIK_ButtonBase()
	{
	}
	public void RegisterEvent(string clickimage = null , int mode = 3)
	{
		ID = gameObject.GetInstanceID();
		
		sp = gameObject.GetComponent<exSprite>();
		if(sp)
		{
			text = sp.atlas;
		}
		
		if(clickimage != null && text)
		{
			index_cli = text.GetIndexByName(clickimage);
		}
		
		if(index_src == -1 && text && sp)
		{
			index_src = text.GetIndexByName (sp.GetCurrentElement().name);
		}
		
		// With no pressed-image name, or an unfound one, the normal image is used.
		if(index_cli == -1)
		{
			index_cli = index_src;
		}
		
		RegisterKey(LORVEVIK_TouchState.KeyDown);
		RegisterKey(LORVEVIK_TouchState.KeyMove);
		RegisterKey(LORVEVIK_TouchState.KeyUp);
		
		// Modes 0-3 choose the touch mode the button listens in; any other value registers none.
		switch (mode)
		{
		case 0:
			RegisterState(LORVEVIK_TouchMode.GameNone);
			break;
			
		case 1:
			RegisterState(LORVEVIK_TouchMode.GameRun);
			break;
			
		case 2:
			RegisterState(LORVEVIK_TouchMode.GamePause);
			break;
			
		case 3:
			RegisterState(LORVEVIK_TouchMode.GameAll);
			break;
			
		default:
			break;
		}
	}
	
	public override void onTouchDown()
	{
		if(index_cli != -1 && text)
		{
			sp.SetSprite(text, index_cli , false);
		}
		
		// reallyclick makes onHover fire once each time the touch enters the button; moving off
		// clears it.
		if(!reallyclick)
		{
			onHover();
		}
		reallyclick = true;
	}
	
	public override void onTouchMove()
	{
		if(LORVEVIK_TouchUpdate.HitID == ID)
		{
			if(index_cli != -1 && text)
			{
				sp.SetSprite(text, index_cli , false);
			}
			if(!reallyclick)
			{
				onHover();
			}
			
			reallyclick = true;
			
		}
		else
		{
			if(index_src != -1 && text)
			{
				sp.SetSprite(text, index_src , false);
			}
			reallyclick = false;
		}
	}
	
	public override void onTouchUp()
	{
		if(index_src != -1 && text)
		{
			sp.SetSprite(text, index_src , false);
		}
		
		// Clicks only when the release lands on this button.
		if(LORVEVIK_TouchUpdate.HitID == ID)
		{
			onClickup();
		}
		
		reallyclick = false;
	}
}
