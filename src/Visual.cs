/*
 * When selected in the editor, draws a translucent white 15-by-15 box whose height is
 * DontChangeThis.
 */
using UnityEngine;

public class Visual : MonoBehaviour {
  public float DontChangeThis;

  void OnDrawGizmosSelected()
  {
    Gizmos.color = new Color(1, 1, 1, 0.5F);
    Gizmos.DrawCube(transform.position, new Vector3(15, DontChangeThis, 15));
  }
}
