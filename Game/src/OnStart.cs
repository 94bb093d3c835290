/*
 * Shows a splash child only the first time this Start runs in the process, because isStartUp is
 * static. The splash stays opaque for 0.5 s, fades over the next 0.5 s (alpha 0.5 at 0.75 s), and
 * is then hidden.
 */
using UnityEngine;

public class OnStart : MonoBehaviour {
	
	private float timeTick;
	
	private static bool isStartUp = true;
	
	// Use this for initialization
	void Start () {
		if (isStartUp)
			transform.GetChild(0).gameObject.SetActive (true);
		else
			transform.GetChild(0).gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		if (isStartUp)
		{
			timeTick += Time.deltaTime;
			
			if (timeTick >= 0.5f && timeTick < 1.0f)
			{
				transform.GetChild(0).GetComponent<exSprite>().color = new Color(1, 1, 1, 1 - ((timeTick - 0.5f) * 2));
			}
			else if (timeTick >= 1.0f)
			{
				isStartUp = false;
				transform.GetChild(0).gameObject.SetActive (false);
			}
		}
	}
}
