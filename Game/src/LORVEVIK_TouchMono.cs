using UnityEngine;
using System.Collections.Generic;

public enum LORVEVIK_GameState
{
	GameNothing,
	GameRunning,
	GamePauseing
}

public enum LORVEVIK_TouchState
{
	KeyDown,
	KeyMove,
	KeyUp
}

public enum LORVEVIK_TouchMode
{
	GameNone,
	GameRun,
	GamePause,
	GameAll
}

/// <summary>
/// A touch object: LORVEVIK_TouchUpdate sends it the touches that it registered for, in the game
/// states that it registered for.
/// </summary>
public abstract class LORVEVIK_TouchMono : MonoBehaviour
{
	static List<LORVEVIK_TouchMono> touchList = new List<LORVEVIK_TouchMono>();
	
	List<LORVEVIK_TouchState> keyList = new List<LORVEVIK_TouchState>();
	LORVEVIK_TouchMode touchMode = LORVEVIK_TouchMode.GameNone;
	
	public abstract void onTouchDown();
	public abstract void onTouchMove();
	public abstract void onTouchUp();
	
	public void RegisterKey(LORVEVIK_TouchState state)
	{
		if(!keyList.Contains(state))
		{
			keyList.Add(state);
		}
		if(!touchList.Contains(this))
		{
			touchList.Add(this);
		}
	}
	
	public void RegisterState(LORVEVIK_TouchMode mode)
	{
		touchMode = mode;
	}
	
	public bool IsRegisterKey(LORVEVIK_TouchState state)
	{
		return keyList.Contains(state);
	}
	
	/// <summary>
	/// GameRun answers in GameRunning, GamePause in GamePauseing, GameAll in both; nothing answers
	/// in GameNothing.
	/// </summary>
	public bool IsAnswer(LORVEVIK_GameState state)
	{
		switch (touchMode)
		{
		case LORVEVIK_TouchMode.GameRun:
			return state == LORVEVIK_GameState.GameRunning;
		case LORVEVIK_TouchMode.GamePause:
			return state == LORVEVIK_GameState.GamePauseing;
		case LORVEVIK_TouchMode.GameAll:
			return state != LORVEVIK_GameState.GameNothing;
		default:
			return false;
		}
	}
	
	/// <summary>
	/// The registered objects that are still alive; destroyed ones are dropped here.
	/// </summary>
	public static List<LORVEVIK_TouchMono> GetTouchList()
	{
		touchList.RemoveAll(mono => mono == null);
		return touchList;
	}
}
