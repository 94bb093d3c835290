/*
 * Bobs the object vertically around its starting local position, reversing direction once it
 * passes the top or bottom offset.
 */
using UnityEngine;

public class MoveUpAndDown : MonoBehaviour
{
	public float speed = 0.2f;
	public float maxtTopDistance = 0.1f;
	public float maxBottomDistance = -0.1f;

	Vector3 srcPosition = Vector3.zero;

	int dir = 1;

	// Use this for initialization
	void Start ()
	{
		// Signs are normalised so the top limit lies above the start and the bottom limit below it
		// whatever the Inspector holds; a bottom value of 0.1 becomes -0.1.
		speed = Mathf.Abs (speed);
		maxtTopDistance = Mathf.Abs (maxtTopDistance);
		maxBottomDistance = -Mathf.Abs (maxBottomDistance);
		srcPosition = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.localPosition += Vector3.up * dir * speed * Time.deltaTime;
		if (dir > 0) {
			if (transform.localPosition.y > srcPosition.y + maxtTopDistance) {
				dir *= -1;
			}
		} 
		if (dir < 0) {
			if (transform.localPosition.y < srcPosition.y + maxBottomDistance) {
				dir *= -1;
			}
		}
	}
}
