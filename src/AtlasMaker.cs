using UnityEngine;
using System.IO;

[RequireComponent (typeof(HUIMeshGenerator))]
[ExecuteInEditMode]
public class AtlasMaker : MonoBehaviour
{
	public Texture2D[] textures;	// atlas source
	public int padding = 2;			
	public int size = 512;
	public string newFileName;		// destination atlas texture
	
	/// Invokes some functions.
	public bool calculateSize;
	public bool trimTextureArray;
	public bool makeNow;
	
	/// For easy size calculation to reduce total memory usage.
	public int area;
	public int widthRecommanded;
	
	public Texture2D newTexture;
	public Rect[] newRects;
		
	// Use this for initialization
	void Start()
	{
		calculateSize = false;
		makeNow = false;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (calculateSize)
		{
			calculateSize = false;
			CalculateSize();
		}

		if (makeNow)
		{
			makeNow = false;
			MakeNewMap();
		}
		
		if (trimTextureArray)
		{
			trimTextureArray = false;
			TrimTextureArray();
		}
	}
	
	/// Trim empty item from the array (no reduction will be done here)
	public void TrimTextureArray()
	{
		int count = 0;
		for (int i=0; i<textures.Length; i++)
		{
			if (textures[i] != null)
			{
				count++;
			}
		}
		
		Texture2D[] newTextures = new Texture2D[count];
		int k = 0;
		for (int i=0; i<textures.Length; i++)
		{
			if (textures[i] != null)
			{
				newTextures[k++] = textures[i];
			}
		}
		
		textures = newTextures;
	}
	
	/// Total area (which square size is necessary)
	public void CalculateSize()
	{
		area = 0;
		for (int i=0; i<textures.Length; i++)
		{
			if (textures[i] != null)
				area += textures[i].width * textures[i].height;
		}
		
		widthRecommanded = (int)Mathf.Sqrt(area);
	}

	/// Pack textures into new texture
	public void  MakeNewMap()
	{
		newTexture = new Texture2D(size, size);
		
		// Pack texture will modify the source texture so it resized to newText too.
		newRects = newTexture.PackTextures(textures, padding, size, false);
		
		// When newFileName is empty nothing is written to disk, and the atlas exists only in
		// newTexture and newRects.
		if (newFileName.Length>0)
		{
			// write new texture png
			byte[] bytes = newTexture.EncodeToPNG();
			string file = Application.dataPath + "/" + newFileName;
			if (!(file.EndsWith(".PNG") || file.EndsWith(".png")))
				file += ".png";
			Debug.Log ("FILE WRITE : " + file);

			if (File.Exists(file))
			{
				File.Delete(file);
			}
			
			// CreateNew fails if the file already exists, which is why any old file is deleted
			// first.
			FileStream stream = File.Open(file, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.None);
			stream.Write(bytes, 0, bytes.Length);
			stream.Flush();
			stream.Close();
			
			// write texture size uv
			file = Application.dataPath + "/" + newFileName;
			file += ".txt";
			Debug.Log ("UV TEXT FILE WRITE : " + file);
			
			if (File.Exists(file))
			{
				File.Delete(file);
			}
			
			StreamWriter writer = File.CreateText(file);
			// Each line reads "name[:::]width height x y w h", with the rect in 0..1 atlas UV
			// units and in the same order as textures; HUISetUV.ParseBaseFile reads this format.
			for (int i=0; i<newRects.Length; i++)
			{
				string dataLine = textures[i].name + "[:::]";
				dataLine += textures[i].width + " " + textures[i].height + " ";
				dataLine += newRects[i].x + " " + newRects[i].y + " " + newRects[i].width + " " + newRects[i].height;
				writer.WriteLine(dataLine);
			}
			writer.Flush();
			writer.Close();
		}
	}
}
