/*
 * Abstract on-screen button whose pressed flag is set and cleared through virtual methods, with
 * subclasses supplying its hit rectangle.
 */
using UnityEngine;

public abstract class Button : MonoBehaviour
{
	public bool pressed;
	public bool show = true;
	
	virtual public void PressButton(){
		pressed = true;
	}	

	virtual public void ReleaseButton(){
		pressed = false;
	}
	
	virtual public bool IsPressed(){
		return pressed;
	}
	
	virtual public bool IsClicked(){
		return pressed;
	}

	public abstract Rect GetButtonRect();
}
