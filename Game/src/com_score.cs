using UnityEngine;

/// <summary>
/// Empty component; nothing in these files adds it.
/// </summary>
public class com_score : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
