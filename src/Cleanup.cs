/*
 * Destroys its own game object TimeBeforeCleanup seconds after Awake, using a coroutine that waits
 * that long.
 */
using UnityEngine;
using System.Collections;

public class Cleanup : MonoBehaviour {
	
  public float TimeBeforeCleanup;

  private void Awake()
  {
    StartCoroutine(CleanupObject());
  }

  public IEnumerator CleanupObject()
  {
    yield return new WaitForSeconds(TimeBeforeCleanup);
    DestroyObject(gameObject);
  }
	
}
