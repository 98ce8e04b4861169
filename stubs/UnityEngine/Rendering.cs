// Stand-in for the Unity engine (UnityEngine): the rendering types. Nothing is drawn; the values
// that the scripts set stay readable, and Texture2D keeps its pixels.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Keeps what scripts set on materials, meshes, renderers, lights, colliders and textures so
	/// that it can be read back. Particle playback is worked out from Time.time. Texture2D holds a
	/// pixel array, packs several textures into an atlas and encodes itself as PNG. Nothing reaches
	/// a graphics device.
	/// </summary>
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }
	public enum RenderTextureReadWrite { Default, Linear, sRGB }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }

	public class Shader : Object
	{
		/// <summary>
		/// Returns a new shader for any name, unlike Unity, which returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; name = source.name; values = new Dictionary<string, object>(source.values); }
		// What is set on it, for the host's inspector.
		public IReadOnlyDictionary<string, object> Values { get { return values; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return Get("_MainTex_ST", Vector2.one); } set { values["_MainTex_ST"] = value; } }
		T Get<T>(string n, T d) { return values.TryGetValue(n, out object v) && v is T t ? t : d; }
		public void SetFloat(string n, float v) { values[n] = v; }
		public float GetFloat(string n) { return Get(n, 0f); }
		public void SetVector(string n, Vector4 v) { values[n] = v; }
		public Vector4 GetVector(string n) { return Get(n, new Vector4()); }
		public void SetColor(string n, Color c) { values[n] = c; }
		public Color GetColor(string n) { return Get(n, Color.white); }
		public void SetTexture(string n, Texture t) { values[n] = t; }
		public Texture GetTexture(string n) { return Get<Texture>(n, null); }
		public void SetTextureOffset(string n, Vector2 o) { values[n + "_Offset"] = o; }
		public Vector2 GetTextureOffset(string n) { return Get(n + "_Offset", Vector2.zero); }
	}

	public class Mesh : Object
	{
		int[] indices = new int[0];
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles { get { return indices; } set { indices = value; } }
		public Bounds bounds;
		/// <summary>
		/// Topology and submesh are ignored here and GetTopology always reports triangles, whereas
		/// Unity keeps both per submesh.
		/// </summary>
		public void SetIndices(int[] idx, MeshTopology topology, int submesh) { indices = idx; }
		public int[] GetIndices(int submesh) { return indices; }
		public int[] GetTriangles(int submesh) { return indices; }
		public MeshTopology GetTopology(int submesh) { return MeshTopology.Triangles; }
		public void UploadMeshData(bool markNoLongerReadable) { }
		/// <summary>
		/// Every normal becomes Vector3.back, unlike Unity, which computes normals from the
		/// triangles.
		/// </summary>
		public void RecalculateNormals() { normals = vertices.Select(v => Vector3.back).ToArray(); }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Vector3 min = vertices.Aggregate(Vector3.Min), max = vertices.Aggregate(Vector3.Max);
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = { new Material((Shader)null) };
		bool instanced;
		public Material sharedMaterial { get { return sharedMaterials.FirstOrDefault(); } set { sharedMaterials = new[] { value }; } }
		// Reading material or materials gives this renderer its own copies, as Unity does, also of
		// a material assigned to it.
		public Material material { get { Instance(); return sharedMaterials.FirstOrDefault(); } set { sharedMaterials = new[] { value }; instanced = false; } }
		public Material[] materials { get { Instance(); return sharedMaterials; } set { sharedMaterials = value; instanced = false; } }
		void Instance()
		{
			if (instanced) return;
			instanced = true;
			sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray();
		}
		internal override void OnCloned() { instanced = false; }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		/// <summary>
		/// A box at the transform's position sized by its lossy scale, whereas Unity gives the
		/// world bounds of the rendered geometry.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }

	public class LineRenderer : Renderer
	{
		public Vector3[] points = new Vector3[0];
		public float startWidth, endWidth;
		public bool useWorldSpace = true;
		public void SetVertexCount(int count) { Array.Resize(ref points, count); }
		public void SetPosition(int index, Vector3 p) { points[index] = p; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		/// <summary>
		/// The colors are dropped here, while Unity applies them to the line.
		/// </summary>
		public void SetColors(Color start, Color end) { }
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f, startWidth = 1f, endWidth;
	}

	public class ParticleSystem : Component
	{
		float playedAt;
		public float duration = 1f;
		public float startLifetime = 1f;
		public bool loop;
		public float gravityModifier;
		public float emissionRate = 10f;
		public float startSize = 1f;
		public float startSpeed = 5f;
		public Color startColor = Color.white;
		public bool playOnAwake = true;
		public bool enableEmission = true;
		public float playbackSpeed = 1f;
		public new Renderer renderer { get { return GetComponent<Renderer>(); } }
		// One that plays on awake starts when it is made or cloned.
		public ParticleSystem() { playedAt = playOnAwake ? Time.time : -1f; }
		internal override void OnCloned() { playedAt = playOnAwake ? Time.time : -1f; }
		public bool isPlaying { get { return playedAt >= 0 && (loop || Time.time - playedAt < duration); } }
		public bool isStopped { get { return !IsAlive(); } }
		public int particleCount { get { return isPlaying ? Mathf.RoundToInt(emissionRate * Mathf.Min(Time.time - playedAt, startLifetime)) : 0; } }
		public void Play() { Play(true); }
		/// <summary>
		/// Ignores withChildren, as Stop(bool) does too, where Unity also plays or stops the child
		/// systems.
		/// </summary>
		public void Play(bool withChildren) { playedAt = Time.time; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { playedAt = -1f; }
		/// <summary>
		/// Does nothing, unlike Unity, which removes the live particles.
		/// </summary>
		public void Clear() { }
		// Alive while it plays and until its last particles have lived their lifetime, or while a
		// child system is, where children count.
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren)
		{
			return playedAt >= 0 && (loop || Time.time - playedAt < duration + startLifetime)
				|| withChildren && GetComponentsInChildren<ParticleSystem>().Any(p => p != this && p.IsAlive(false));
		}
	}

	public enum LightType { Spot, Directional, Point }
	public class Light : Behaviour
	{
		public float intensity = 1f;
		public float range = 10f;
		public Color color = Color.white;
		public LightType type = LightType.Point;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}
	public class BoxCollider : Collider { public Vector3 size = Vector3.one; public Vector3 center; }
	public class SphereCollider : Collider { public float radius = 0.5f; }
	public class CapsuleCollider : Collider { public float radius = 0.5f, height = 2f; }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
		public int anisoLevel = 1;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			pixels = new Color[width * height];
		}
		/// <summary>
		/// Coordinates outside the texture are always clamped, whereas Unity repeats them when
		/// wrapMode is Repeat.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public bool Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; return true; }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }

		// Copies the active render texture's pixels; render textures hold what the game's own
		// cameras drew, which is nothing here, so they read as clear.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture rt = RenderTexture.active;
			for (int j = 0; j < (int)source.height; j++)
				for (int i = 0; i < (int)source.width; i++)
					SetPixel(destX + i, destY + j, rt != null ? rt.background : Color.black);
		}

		// Shelf packing: the textures in rows, largest first, in an atlas of at most maximumSize.
		// Returns each texture's rect in 0..1 of the atlas.
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumSize, bool makeNoLongerReadable)
		{
			int size = 1;
			Rect[] pixelRects = null;
			while (size <= maximumSize && (pixelRects = Shelf(textures, padding, size)) == null) size *= 2;
			float scale = 1f;
			if (pixelRects == null)
			{
				size = maximumSize;
				while ((pixelRects = Shelf(textures, padding, Mathf.FloorToInt(size / scale))) == null) scale *= 0.5f;
				pixelRects = pixelRects.Select(r => new Rect(r.x * scale, r.y * scale, r.width * scale, r.height * scale)).ToArray();
			}
			Resize(size, size);
			for (int k = 0; k < textures.Length; k++)
			{
				Rect r = pixelRects[k];
				for (int j = 0; j < (int)r.height; j++)
					for (int i = 0; i < (int)r.width; i++)
						SetPixel((int)r.x + i, (int)r.y + j, textures[k].GetPixel((int)(i / scale), (int)(j / scale)));
			}
			return pixelRects.Select(r => new Rect(r.x / size, r.y / size, r.width / size, r.height / size)).ToArray();
		}

		static Rect[] Shelf(Texture2D[] textures, int padding, int size)
		{
			var rects = new Rect[textures.Length];
			int x = 0, y = 0, row = 0;
			foreach (int k in Enumerable.Range(0, textures.Length).OrderByDescending(i => textures[i].height))
			{
				int w = textures[k].width, h = textures[k].height;
				if (x + w > size) { x = 0; y += row + padding; row = 0; }
				if (w > size || y + h > size) return null;
				rects[k] = new Rect(x, y, w, h);
				x += w + padding;
				row = Mathf.Max(row, h);
			}
			return rects;
		}

		public byte[] EncodeToPNG()
		{
			var data = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[y * width + x];
					int o = ((height - 1 - y) * width + x) * 4;
					data[o] = c.r; data[o + 1] = c.g; data[o + 2] = c.b; data[o + 3] = c.a;
				}
			using (var stream = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth;
		public RenderTextureFormat format;
		public bool isCubemap;
		internal Color background = Color.black;
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; this.depth = depth; this.format = format; }
		/// <summary>
		/// Each call makes a new texture, unlike Unity, which reuses released temporaries from a
		/// pool.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite rw) { return new RenderTexture(width, height, depth, format); }
		public static RenderTexture GetTemporary(int width, int height, int depth = 0) { return new RenderTexture(width, height, depth); }
	}

	public class TextAsset : Object
	{
		public string text;
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text ?? ""); } }
	}

	public class Font : Object { }

	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }

	public class GUIText : GUIElement
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public Font font;
		public Vector2 pixelOffset;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Material material = new Material((Shader)null);
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// None of these draw anything, unlike Unity, which shows gizmos in the scene view.
		/// </summary>
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawRay(Vector3 a, Vector3 d) { }
	}
}
