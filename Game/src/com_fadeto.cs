using UnityEngine;

/// <summary>
/// Eases the alpha of the exSprite on this object from srcBlack to endBlack over fftime seconds,
/// then removes itself.
/// </summary>
public class com_fadeto : MonoBehaviour {
public float endBlack = 1;
public float fftime = 0.3f;
float deltaBlack = 0.5f;
public float srcBlack = 0;
float BlackBeginFrame;
float BlackEndFrame;
bool BlackIsFade;
public exSprite  BlackExsprite;

void Awake() {
	
}
// Use this for initialization
void Start () {
	myself = this;
	BlackExsprite = gameObject.GetComponent<exSprite>();

	// A negative srcBlack means start from the sprite's current alpha instead of forcing one.
	if(srcBlack <0){
		srcBlack =  BlackExsprite.color.a;
	}else{
		Color c = BlackExsprite.color;
		c.a = srcBlack;
		BlackExsprite.color = c;
	}
 	// Example: srcBlack 0, endBlack 1 gives deltaBlack 1, so alpha runs 0 to 1.
 	deltaBlack = endBlack - srcBlack;
	InitBlack(fftime);
}
	
// Update is called once per frame
void Update () {
	updateBlackColor();
}
	
/// <summary>
/// Fields are set right after AddComponent, before Start runs on a later frame, so Start sees these
/// values.
/// </summary>
public static void InitFadetoColor(GameObject g , float time = 1, float endAlpha = 1,float srcAlpha = 0){
	com_fadeto t = g.AddComponent<com_fadeto>();
	t.srcBlack = srcAlpha;
	t.endBlack = endAlpha;
	t.fftime = time;
}

private void InitBlack(float time = 0.3f)
{
	BlackBeginFrame = 0;
	BlackEndFrame = time;
 
	BlackIsFade = true;
}
 
void updateBlackColor()
{
	if(BlackIsFade == false)
		return;
	BlackBeginFrame += Time.deltaTime;
	// The last frame, the first one for a zero time, lands exactly on endBlack; Destroy takes
	// effect after this frame, so the final colour below is still written.
	if(BlackBeginFrame >= BlackEndFrame)
	{
		BlackBeginFrame = BlackEndFrame;
		BlackIsFade = false;
		Destroy(myself);
	}
	float f = (BlackIsFade ? CubicEaseOut(BlackBeginFrame / BlackEndFrame) : 1) * deltaBlack;
	Color c = BlackExsprite.color;
	c.a = srcBlack + f;	
	BlackExsprite.color = c;
}

/// <summary>
/// Cubic ease-out: p 0.5 gives f -0.5, result 0.875, so most change happens early.
/// </summary>
public static float CubicEaseOut(float p)
{
    float f = p - 1;
    return (f * f * f + 1);
}
private com_fadeto myself;
}
