using UnityEngine;

[ExecuteInEditMode]
public class HUIMeshGenerator : MonoBehaviour {

}


[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter))]
// Set UV coordinates for each plane meshes.
// UV data file should be made by HUI_Atlas.cs or HUI_AltasMaker program.
public partial class HUISetUV : MonoBehaviour
{
	// Set to fixed UV.
	// Default is "",
	// This uvData has a priority than BaseFile.text
	public string meshName;
	public string uvData;
	
	// If BaseFile exists, plane scale will be calculated at the runtime.
	// You can find it at each atlas folder.
	// ex) uvData = "274 92 0.119487 0.117699 0.163962 0.065903"
	// UV Data will be updated with uvData, or BaseFile
	public TextAsset baseFile;
	public bool updateFromBaseFile = true;
	
	// If doNotUpdateScale false, scale is changed without the game object itself.
	// When UseBaseData = true, (likewise, 2D Toolkit) the scale is changed already
	// and transform.scale sets 1 regardlessly, times 4 transform.scale
	public bool doNotUpdateScale = false;
	
	// It neither of data existed, 
	// set uv array directly. uv.Length should be 4
	public Vector2[] uv = null;
	public Vector3 size;
	
	// LiveUpdate will only work in the edit mode
	public bool updateLive = false;
	public float updateCool = 0;

	private MeshFilter meshFilter;
	
	// Use this for initialization
	void Start()
	{
		// In play mode the UV is built once from the base file and the component then switches
		// itself off. In the editor it stays enabled, so Update rebuilds the mesh every frame.
		if (Application.isPlaying)
		{
			// default is assets referrer
			uv = null; 
			
			updateFromBaseFile = true;
			SetUV();
			updateLive = false;
			enabled = false;
		}
		else
		{
			// default is live update
			updateLive = true;
			enabled = true;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if (!Application.isPlaying)
		{
			// in the edit mode, update
			uv = null;
			SetUV();
			updateLive = false;
		}
		else
		{
			enabled = false;
		}
	}

	// set UVs with string
	// this is attached to button component
	public void SetUV(string meshName, string uvData)
	{
		this.meshName = meshName;
		this.uvData = uvData;
		SetUV();
	}
	
	// Find uv data from BaseFile
	public void ParseBaseFile()
	{
		char[] delimiterChar = {'\n'};
		string[] lines = baseFile.text.Split(delimiterChar);
		for (int i=0; i<lines.Length; i++)
		{
			lines[i] = lines[i].Trim();
			
			// find uv data
			int start = lines[i].IndexOf("[:::]");
			// start > 0 requires a non-empty name before the separator. If several lines match,
			// the last one wins; if none match, uvData keeps its previous value.
			if (start > 0)
			{
				string findName = lines[i].Substring(0, start);
				if (findName.Equals(meshName))
				{
					// 5 is the length of "[:::]".
					uvData = lines[i].Substring(start+5);
				}
			}
		}
	}
	
	// Updates UVs
	public void SetUV()
	{
		if (updateFromBaseFile && baseFile != null)
			ParseBaseFile();

		// Nothing happens when uvData is empty and no four-element uv array is set.
		if (uvData.Length > 0 || (uv!=null && uv.Length == 4))
		{
			meshFilter = GetComponent<MeshFilter>();

			Mesh newMesh = new Mesh();
			// Creates a primitive plane
			GameObject tempPlane = GameObject.CreatePrimitive(PrimitiveType.Quad);
			MeshFilter tempMeshfilter = tempPlane.GetComponent<MeshFilter>();
	
			// Copies plane mesh
			newMesh.name = meshName;
			newMesh.vertices = tempMeshfilter.sharedMesh.vertices;
			
			newMesh.triangles = tempMeshfilter.sharedMesh.GetTriangles(0);
			newMesh.SetIndices(tempMeshfilter.sharedMesh.GetIndices(0), tempMeshfilter.sharedMesh.GetTopology(0), 0);
			
			// UVs provided? Use them instead of reading uvData input
			if (uv==null || uv.Length != 4)
				uv = GetUV(uvData, out size);
			newMesh.uv = uv; 

			// When default sizes are changed...
			if (!doNotUpdateScale)
				transform.localScale = size;

			newMesh.normals = tempMeshfilter.sharedMesh.normals;
			newMesh.bounds = tempMeshfilter.sharedMesh.bounds;
			
			// Passing false keeps the mesh readable on the CPU.
			newMesh.UploadMeshData(false);
			
			// Assigns mesh to MeshFilter
			meshFilter.mesh = newMesh;
			
			// Be sure to display with atlas texture
	        meshFilter.sharedMesh = newMesh;
			
			// DestroyImmediate is used because this also runs in edit mode, where Destroy cannot
			// be used.
			DestroyImmediate(tempPlane);
		}
	}
}
