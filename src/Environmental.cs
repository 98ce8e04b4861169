/*
 * Builds the same six-face camera rig as CubeCapture under this object and saves the faces as PNGs
 * when write is set. The rig is created on the first Update that finds cubeCamera null or empty.
 * Each later Update with write set dumps all faces once and clears the flag. Unlike CubeCapture,
 * it sets each camera's normalized viewport rect instead of pixelRect.
 */
using UnityEngine;
using System.IO;

public class Environmental : MonoBehaviour
{

	/// <summary>
	/// Acts as a one-shot trigger: Update saves once, then sets it back to false.
	/// </summary>
	public bool write = false;

	public Camera forward,
	backward,
	left,
	right,
	top,
	bottom;

	public Camera[] cubeCamera;
	public RenderTexture[] textures;

	/// <summary>
	/// Edge length in pixels of both the render textures and the PNGs read back from them.
	/// </summary>
	public int resolution = 512;

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update () {
		if(cubeCamera==null || cubeCamera.Length==0)
			BuildCubeCamera();
		if(write)
		{
			WriteTextures();
			write = false;
		}
	}

	void WriteTextures()
	{
		// Runs over textures while naming files from cubeCamera at the same index, so both arrays
		// must come from the same BuildCubeCamera call.
		for(int i=0; i<textures.Length; i++)
		{
			Texture2D tex = new Texture2D(resolution, resolution, TextureFormat.ARGB32, false, true);
			// The target has to be active before ReadPixels, because that call copies from the
			// active render texture.
			RenderTexture.active = textures[i];
			tex.ReadPixels(new Rect(0, 0, this.resolution, this.resolution), 0, 0);
			tex.Apply();
			byte[] bytes = tex.EncodeToPNG();
			// Existing files with the same camera name are replaced by File.WriteAllBytes.
			string path = Application.dataPath + "/" + cubeCamera[i].name + ".png";
			Debug.Log("Path = " + path);
			File.WriteAllBytes(path, bytes);
			GameObject.Destroy(tex);
		}
	}

	void BuildCubeCamera()
	{
		forward = new GameObject().AddComponent<Camera>();
		forward.name = "Forward View";
		backward = new GameObject().AddComponent<Camera>();
		backward.name = "Backward View";
		left = new GameObject().AddComponent<Camera>();
		left.name = "Left View";
		right = new GameObject().AddComponent<Camera>();
		right.name = "Right View";
		top = new GameObject().AddComponent<Camera>();
		top.name = "Top View";
		bottom = new GameObject().AddComponent<Camera>();
		bottom.name = "Bottom View";

		cubeCamera = new Camera[6];
		cubeCamera[0] = forward;
		cubeCamera[1] = backward;
		cubeCamera[2] = left;
		cubeCamera[3] = right;
		cubeCamera[4] = top;
		cubeCamera[5] = bottom;

		textures = new RenderTexture[6];
		
		for(int i=0; i<6; i++)
		{
			// Parenting at zero local offset makes all six cameras share this object's position
			// and follow it when it moves.
			cubeCamera[i].transform.parent = transform;
			cubeCamera[i].transform.localPosition = Vector3.zero;
			cubeCamera[i].fieldOfView=90;
			cubeCamera[i].rect = new Rect(0.0f,0.0f,Screen.height,Screen.width);
			cubeCamera[i].nearClipPlane=0.5f;
			// Each face renders into its own square linear ARGB32 texture, with a 32-bit depth
			// buffer.
			textures[i] = RenderTexture.GetTemporary(this.resolution, this.resolution, 32, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear);
			textures[i].name = "CubeTexture[" + i + "]";

			// Once targetTexture is set, the camera draws into the texture instead of the screen.
			cubeCamera[i].targetTexture = textures[i];
		}

		// The four yaws cover the side faces; pitches of 270 and 90 point the cameras up and down.
		forward.transform.localRotation = Quaternion.Euler(0, 0, 0);
		backward.transform.localRotation = Quaternion.Euler(0, 180, 0);
		right.transform.localRotation = Quaternion.Euler(0, 90, 0);
		left.transform.localRotation = Quaternion.Euler(0, 270, 0);
		top.transform.localRotation = Quaternion.Euler(270, 0, 0);
		bottom.transform.localRotation = Quaternion.Euler(90, 0, 0);
	}
}
