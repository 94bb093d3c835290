using UnityEngine;

/// <summary>
/// Eases world position, or local scale when ismoveto is false, toward desPosition over fftime
/// seconds, then removes itself.
/// </summary>
public class com_moveto : MonoBehaviour {

public Vector3 desPosition;
public float fftime;
Vector3 srcPosition;
Vector3 deltaVector;
float frameCount;
float frameSum;
bool moveFlag;
bool ismoveto = true;
// Use this for initialization
void Start () {
	single = this;
	if(ismoveto){
		// The start value is read in Start, so any movement between AddComponent and the first
		// frame becomes the starting point.
		srcPosition = transform.position;
	}else{
		srcPosition = transform.localScale;
	}
	deltaVector = desPosition  - srcPosition;
	initMoveToFunc(fftime);
}
	
// Update is called once per frame
void Update () {
	updateMoveToFunc();
}
	
public static void InitMoveTo(GameObject g, Vector3 endPosition, float time)
{
	com_moveto m =  g.AddComponent<com_moveto>();
	m.desPosition = endPosition;
	m.fftime = time;
	m. ismoveto = true;
}    
	public static void InitScaleTo(GameObject g, Vector3 endPosition, float time)
{
	com_moveto m =  g.AddComponent<com_moveto>();
	m.desPosition = endPosition;
	m.fftime = time;
	m. ismoveto = false;
} 

private void initMoveToFunc(float time)
{
	frameCount = 0;
	frameSum = time;
	moveFlag = true;
}
void updateMoveToFunc()
{
	if(moveFlag == false)
		return;
	frameCount += Time.deltaTime;
	// The last frame, the first one for a zero time, takes p as 1 and so the target value.
	if(frameCount >= frameSum)
	{
		frameCount = frameSum;
		moveFlag = false;
		//此处需要消耗这个对象
		Destroy(single);
	}
	float f = moveFlag ? CubicEaseOut(frameCount / frameSum) : 1;
	if(ismoveto){
		transform.position = srcPosition + deltaVector * f;
	}else{
		transform.localScale = srcPosition + deltaVector * f;
	}
}

public static float CubicEaseOut(float p)
{
	float f = p - 1;
	return (f * f * f + 1);
}
private com_moveto single;
}
