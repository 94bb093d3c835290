/*
 * A concrete button whose hover and click handlers do nothing, for subclasses to override.
 */
using UnityEngine;

public class LORVEVIK_Button : LORVEVIK_ButtonBase
{	
	public override void onHover()
	{
	}
	
	public override void onClickup()
	{
	}
}
