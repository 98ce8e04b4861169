// Stand-in for the Unity engine (UnityEngine): Camera, with Unity's perspective and orthographic
// projection through its pose, and the immediate-mode GUI, which draws nothing but answers the
// host's clicks and records the texts it was given.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float orthographicSize = 5f;
		public bool orthographic;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = Color.black;
		public RenderTexture targetTexture;
		float fixedAspect = -1f;

		public static Camera main
		{
			get
			{
				return Engine.SceneObjects().Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}
		public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }

		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
			set
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
				rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
			}
		}
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect
		{
			get { return fixedAspect > 0 ? fixedAspect : pixelRect.width / pixelRect.height; }
			set { fixedAspect = value; }
		}

		// A point at depth z in front of the camera, from normalized device x and y (-1..1).
		Vector3 FromNdc(float nx, float ny, float z)
		{
			float halfH = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			var local = new Vector3(nx * halfH * aspect, ny * halfH, z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 ScreenToViewportPoint(Vector3 p)
		{
			Rect r = pixelRect;
			return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 v)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) { return FromNdc(v.x * 2f - 1f, v.y * 2f - 1f, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
		public Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 near = FromNdc(v.x * 2f - 1f, v.y * 2f - 1f, nearClipPlane);
			Vector3 far = FromNdc(v.x * 2f - 1f, v.y * 2f - 1f, nearClipPlane + 1f);
			return new Ray(near, far - near);
		}
		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float halfH = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
			if (halfH == 0) halfH = 1e-6f;
			return new Vector3((local.x / (halfH * aspect) + 1f) * 0.5f, (local.y / halfH + 1f) * 0.5f, local.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }

	}

	public class GUIStyle
	{
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public GUIStyle() { }
		/// <summary>
		/// This copy constructor ignores other and leaves every field at its default, unlike Unity,
		/// whose GUIStyle(GUIStyle) copies the given style's settings.
		/// </summary>
		public GUIStyle(GUIStyle other) { }
	}
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class GUIContent
	{
		public string text;
		public Texture image;
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static Color contentColor = Color.white;
		public static bool enabled = true;
		public static int depth;
		// What OnGUI drew in the last frame: each control's rect (GUI space) and text.
		public static readonly List<KeyValuePair<Rect, string>> drawn = new List<KeyValuePair<Rect, string>>();

		internal static void BeginFrame() { drawn.Clear(); }

		// The pointer in GUI space, where the origin is the top left.
		static Vector2 Pointer { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }
		/// <summary>
		/// A control counts as clicked on the frame the left mouse button goes down over it,
		/// whereas Unity's GUI.Button returns true only when the button is released over the
		/// control after being pressed there.
		/// </summary>
		static bool Clicked(Rect r) { return enabled && Input.GetMouseButtonDown(0) && r.Contains(Pointer); }
		static void Draw(Rect r, string text) { drawn.Add(new KeyValuePair<Rect, string>(r, text)); }

		public static bool Button(Rect r, string text) { Draw(r, text); return Clicked(r); }
		/// <summary>
		/// The style is ignored here and in the other overloads that take one, whereas in Unity it
		/// sets the control's look and layout.
		/// </summary>
		public static bool Button(Rect r, string text, GUIStyle style) { return Button(r, text); }
		public static bool Button(Rect r, Texture image) { Draw(r, image != null ? image.name : ""); return Clicked(r); }
		public static bool Button(Rect r, Texture image, GUIStyle style) { return Button(r, image); }
		public static bool Button(Rect r, GUIContent c) { return c.image != null ? Button(r, c.image) : Button(r, c.text); }
		public static float HorizontalSlider(Rect r, float value, float left, float right)
		{
			Draw(r, value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture));
			if (enabled && Input.GetMouseButton(0) && r.Contains(Pointer))
				return left + (right - left) * Mathf.Clamp01((Pointer.x - r.x) / r.width);
			return value;
		}
		/// <summary>
		/// The text comes back exactly as given, since no keys are read, whereas Unity's
		/// GUI.TextArea returns the text as the user edited it.
		/// </summary>
		public static string TextArea(Rect r, string text) { Draw(r, text); return text; }
		public static void Label(Rect r, string text) { Draw(r, text); }
		public static void Label(Rect r, string text, GUIStyle style) { Draw(r, text); }
		public static void Label(Rect r, Texture image) { Draw(r, image != null ? image.name : ""); }
		public static void Box(Rect r, string text) { Draw(r, text); }
		public static void DrawTexture(Rect r, Texture image) { }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode) { }
	}
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
}
