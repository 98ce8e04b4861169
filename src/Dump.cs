/*
 * Exposes the most recently awakened Dump as a static instance.
 */
using UnityEngine;

public class Dump : MonoBehaviour
{
	public static Dump instance;
	
	void Awake()
	{
		instance = this;	
	}
}
