/*
 * Enables only the camera at the current index, starting with the first, and moves that index
 * forward with wraparound each time the on-screen NEXT button is clicked.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraController : MonoBehaviour {
  
  public List<Camera> Cameras = new List<Camera>();
  
  private int m_CurrentIndex;
  
  public void Awake()
  {
    for (var i = 0; i < Cameras.Count; ++i)
    {
      Cameras[i].enabled = false;
      if (i == m_CurrentIndex) Cameras[i].enabled = true;
    }
  }

  void OnGUI () {
    if(GUI.Button(new Rect(Screen.width/2.3f,Screen.height/1.15f,150,40),"NEXT" ))
    {
      m_CurrentIndex++;
      // With three cameras, index 2 becomes 3 here and is reset to 0.
      if (m_CurrentIndex >= Cameras.Count) m_CurrentIndex = 0;

      for (var i = 0; i < Cameras.Count; ++i)
      {
        Cameras[i].enabled = false;
        if (i == m_CurrentIndex) Cameras[i].enabled = true;
      }
    }
  }
	
}
