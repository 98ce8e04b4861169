using UnityEngine;
using System.Globalization;

public partial class HUISetUV
{
	// uvData is "width height x y w h" as AtlasMaker writes it: the texture's size in pixels, then
	// its rect in 0..1 of the atlas. The UVs come in the order of the quad mesh's vertices (bottom
	// left, top right, bottom right, top left), and size is the texture's size in pixels.
	public static Vector2[] GetUV(string uvData, out Vector3 size)
	{
		string[] words = uvData.Trim().Split(new char[] {' ', '\t', '\r'}, System.StringSplitOptions.RemoveEmptyEntries);
		float[] v = new float[6];
		for (int i = 0; i < 6; i++)
			v[i] = float.Parse(words[i], CultureInfo.InvariantCulture);
		
		size = new Vector3(v[0], v[1], 1);
		return new Vector2[] {
			new Vector2(v[2], v[3]),
			new Vector2(v[2] + v[4], v[3] + v[5]),
			new Vector2(v[2] + v[4], v[3]),
			new Vector2(v[2], v[3] + v[5])
		};
	}
}
