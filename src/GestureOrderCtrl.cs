using UnityEngine;

/// <summary>
/// Holds the position of one point within its gesture's sequence.
/// </summary>
public class GestureOrderCtrl : MonoBehaviour 
{
	public int gestureOrder;
	
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void SetGestureOrder(int _order)
	{
		gestureOrder = _order;
	}

	public int GetGestureOrder()
	{
		return gestureOrder;
	}
}
