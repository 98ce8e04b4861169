/*
 * Makes an HUIButton a toggle without press or release sounds.
 */
using UnityEngine;

[SelectionBase]
[AddComponentMenu("HUI/HUI On Off Switch")]
public class HUIOnOffSwitch : HUIButton
{
	protected override void Start ()
	{
		base.Start();
		clickOffSound = null;
		clickOnSound = null;
		isToggle = true;		
	
	}
	
	
}
