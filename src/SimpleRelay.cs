/*
 * Cycles through the node objects one at a time: Awake deactivates them all, then the next one is
 * activated every period seconds.
 */
using UnityEngine;
using System.Collections;

public class SimpleRelay : MonoBehaviour
{
	public GameObject[] node;
	public float period = 0.2f;
	
	private int currentIndex = 0;
	
	void Awake()
	{
		currentIndex = 0;
		for (int i=0; i<node.Length; i++)
			node[i].SetActive(false);
		
	}

	// Use this for initialization
	void Start()
	{
	}

	void OnEnable()
	{
		StartCoroutine(AwakeNextAfterSleep());
	}

	IEnumerator AwakeNextAfterSleep()
	{
		yield return new WaitForSeconds(period);
		if (node.Length != 0)
		{
			// The index wraps after the last node, and the first step activates node 1, not node
			// 0.
			node[currentIndex].SetActive(false);
			currentIndex++;
			if (currentIndex >= node.Length)
				currentIndex = 0;
			node[currentIndex].SetActive(true);

			StartCoroutine(AwakeNextAfterSleep());
		}
	}
}
