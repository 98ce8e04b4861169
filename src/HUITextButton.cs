/*
 * Adds a text label to HUIButton, placed at the button's position and recoloured on press and
 * release.
 */
using UnityEngine;

[SelectionBase]
[AddComponentMenu("HUI/HUI Text Button")]
public class HUITextButton : HUIButton
{

	public string text;
	public GUIText uiText;
	public Color pressedColor;
	public Color releasedColor;
	
	public int numberPerLine = 55;
	
	protected override void Start ()
	{
		base.Start();
		
		uiText.text = text;
		
		Vector3 realPos = new Vector3();
		// Treats world position 0 as the screen centre, so x 0 maps to 0.5.
		realPos.x = buttonImg.transform.position.x/Screen.width + 0.5f;
		realPos.y = buttonImg.transform.position.y/Screen.height + 0.5f;
		realPos.z = 0;
		
		// Example: a screen 1100 pixels wide divided by 55 gives font size 20.
		uiText.fontSize = Screen.width/numberPerLine;
		
		uiText.transform.position = realPos;
		
	}
	
	public override void PressButton ()
	{
		base.PressButton();
		uiText.color = pressedColor;
	}
	
	public override void ReleaseButton ()
	{
		base.ReleaseButton();
		uiText.color = releasedColor;
	}
}
