/*
 * Repeatedly spawns a copy of Effect at Node's position and rotation. It spawns every OverrideTime
 * seconds when that value is positive, otherwise every 1.5 seconds, timed from Awake.
 */
using UnityEngine;

public class PlayEffect : MonoBehaviour {

  public GameObject Effect;
  public Transform Node;
  public float OverrideTime;

  private float m_Time;
  
  public void Awake()
  {
    m_Time = Time.time;
  }

	// Update is called once per frame
	void Update () {

    // While Effect is unassigned, nothing spawns and the timer does not reset.
    if (Effect == null) return;
    if (OverrideTime > 0)
    {
      if (Time.time >= m_Time + OverrideTime)
      {
        Instantiate(Effect, Node.position, Node.rotation);
        m_Time = Time.time;
      }
    }
    else
    {
      if (Time.time >= m_Time + 1.5f)
      {
        Instantiate(Effect, Node.position, Node.rotation);
        m_Time = Time.time;
      }
    }
	}
}
