/*
 * Adds a selection flag to Button that subclasses use to choose their graphics.
 */
using UnityEngine;

public abstract class SelectButton : Button {
	
	public bool isSelected = false;
	
	public void Select(){
		isSelected = true;
	}
	
	public void Deselect(){
		isSelected = false;
	}
}
