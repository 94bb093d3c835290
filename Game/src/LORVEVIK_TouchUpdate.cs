using UnityEngine;

/// <summary>
/// Sends the pointer's touches to the touch objects: the press to the one under the pointer, then
/// the moves and the release to that same one, with HitID telling what is under the pointer.
/// </summary>
public class LORVEVIK_TouchUpdate : MonoBehaviour
{
	private static bool isInit = false;
	private static LORVEVIK_GameState gameState = LORVEVIK_GameState.GameNothing;
	private static int hitID = 0;
	private static LORVEVIK_TouchMono touchObj = null;
	
	/// <summary>
	/// Instance id of the GameObject of the touch object under the pointer, 0 for none.
	/// </summary>
	public static int HitID
	{
		get
		{
			return hitID;
		}
	}
	
	/// <summary>
	/// Creates the updater once per scene, as LORVEVIK_Input does, and lets the game run.
	/// </summary>
	public static void InitStance()
	{
		if(!isInit)
		{
			GameObject go = new GameObject("LORVEVIK_TouchUpdate");
			go.AddComponent<LORVEVIK_TouchUpdate>();
			isInit = true;
		}
		setGameState(LORVEVIK_GameState.GameRunning);
	}
	
	public static void setGameState(LORVEVIK_GameState state)
	{
		gameState = state;
	}
	
	void OnDestroy()
	{
		isInit = false;
		touchObj = null;
	}
	
	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			touchObj = getTouchObj();
			hitID = touchObj != null ? touchObj.gameObject.GetInstanceID() : 0;
			if(touchObj != null && touchObj.IsRegisterKey(LORVEVIK_TouchState.KeyDown))
			{
				touchObj.onTouchDown();
			}
		}
		else if(touchObj == null)
		{
			return;
		}
		else if(Input.GetMouseButton(0))
		{
			hitTest();
			if(touchObj.IsRegisterKey(LORVEVIK_TouchState.KeyMove))
			{
				touchObj.onTouchMove();
			}
		}
		else
		{
			hitTest();
			LORVEVIK_TouchMono obj = touchObj;
			touchObj = null;
			if(obj && obj.IsRegisterKey(LORVEVIK_TouchState.KeyUp))
			{
				obj.onTouchUp();
			}
		}
	}
	
	void hitTest()
	{
		LORVEVIK_TouchMono obj = getTouchObj();
		hitID = obj != null ? obj.gameObject.GetInstanceID() : 0;
	}
	
	/// <summary>
	/// The nearest touch object, through every camera, that answers in the current state and whose
	/// collider the ray through the pointer hits.
	/// </summary>
	LORVEVIK_TouchMono getTouchObj()
	{
		LORVEVIK_TouchMono nearest = null;
		float distance = float.MaxValue;
		foreach(Camera cam in Camera.allCameras)
		{
			Ray r = cam.ScreenPointToRay(Input.mousePosition);
			foreach(LORVEVIK_TouchMono mono in LORVEVIK_TouchMono.GetTouchList())
			{
				RaycastHit hit;
				if(mono.enabled && mono.gameObject.activeInHierarchy && mono.IsAnswer(gameState)
					&& mono.collider != null && mono.collider.Raycast(r, out hit, 1000) && hit.distance < distance)
				{
					nearest = mono;
					distance = hit.distance;
				}
			}
		}
		return nearest;
	}
}
