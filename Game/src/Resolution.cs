/*
 * Disables multi-touch at start and, on Android only, forces a full-screen resolution and sizes
 * the orthographic camera to match it.
 */
using UnityEngine;

// Ensures the game renders somewhat properly on Android
[System.Serializable]
public partial class Resolution : MonoBehaviour
{
	public int screenWidth;
	public int screenHeight;

	public Resolution()
	{
		screenWidth  = 800;
		screenHeight = 600;
	}

	public virtual void Start()
	{
		Input.multiTouchEnabled = false;
		if (Application.platform == RuntimePlatform.Android)
		{
			// Integer division makes the size half the height in units: 600 gives 300, and an odd
			// height like 601 also gives 300.
			camera.orthographicSize = screenHeight / 2;
			Screen.SetResolution(screenWidth, screenHeight, true);
		}
	}

	public virtual void Main()
	{
	}
}
