// Blank placeholder art and the small builders that the scenes share: objects, GUI buttons,
// clips and sounds with a name and a length.
using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static class Art
	{
		public const int UI = GlobalDictionary.LAYER_UI;

		public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3), int layer = 0)
		{
			var go = new GameObject(name);
			go.layer = parent != null ? parent.gameObject.layer : layer;
			if (parent != null) go.transform.parent = parent;
			go.transform.localPosition = position;
			return go;
		}

		// A blank model: an object with a renderer and no mesh data.
		public static GameObject Model(string name, Transform parent, Vector3 position = default(Vector3), Vector3? scale = null)
		{
			GameObject go = Obj(name, parent, position);
			go.AddComponent<MeshRenderer>().material.name = name;
			go.transform.localScale = scale ?? Vector3.one;
			return go;
		}

		public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
		{
			T c = go.AddComponent<T>();
			set?.Invoke(c);
			return c;
		}

		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			using (Engine.Assets())
			{
				var go = new GameObject(name);
				build(go);
				return go;
			}
		}

		// A GUI effect or banner: a blank image on the UI layer.
		public static GameObject Banner(string name, Action<GameObject> build = null)
		{
			return Prefab(name, go => { go.layer = UI; Model("Image", go.transform, Vector3.zero, new Vector3(400, 120, 1)); build?.Invoke(go); });
		}

		public static AudioClip Sound(string name, float length = 0.5f) { return new AudioClip(name, length); }

		public static Texture2D Texture(string name, int w = 64, int h = 64) { return new Texture2D(w, h) { name = name }; }

		// A HUI button in GUI space: (x, y) is its centre in pixels from the centre of the GUI
		// camera, with its images as children sized in pixels.
		public static T Button<T>(string name, Transform parent, float x, float y, float w = 160, float h = 80) where T : Button
		{
			GameObject go = Obj(name, parent, new Vector3(x, y, 0), UI);
			GameObject img = Model("Image", go.transform, Vector3.zero, new Vector3(w, h, 1));
			GameObject alt = Model("Pressed", go.transform, Vector3.zero, new Vector3(w, h, 1));
			T b = go.AddComponent<T>();
			if (b is HUIManualButton m) { m.buttonImg = img; m.selectedImg = alt; }
			else if (b is HUIButton hb) { hb.buttonImg = img; hb.pressedImg = alt; }
			return b;
		}

		// Gives every AnimationClip, AudioClip, effect and point field that is still empty a
		// placeholder named after the field, and adds the clips to the object's Animation.
		public static void Clips(Component c, Animation animation)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.FieldType == typeof(AnimationClip))
				{
					var clip = (AnimationClip)f.GetValue(c);
					if (clip == null)
					{
						string n = char.ToUpper(f.Name[0]) + f.Name.Substring(1);
						bool loop = n.StartsWith("Idle") || n.StartsWith("Normal") || n.StartsWith("Keep") || n.StartsWith("Move");
						clip = new AnimationClip(n, n.StartsWith("Die") ? 1.5f : loop ? 1f : 0.8f, loop ? WrapMode.Loop : WrapMode.Once);
						f.SetValue(c, clip);
					}
					if (animation != null && animation[clip.name] == null) animation.AddClip(clip, clip.name);
				}
				else if (f.FieldType == typeof(AudioClip) && f.GetValue(c) == null)
					f.SetValue(c, Sound(f.Name));
				else if (f.FieldType == typeof(GameObject) && f.GetValue(c) == null && f.Name.EndsWith("Effect"))
					f.SetValue(c, Prefabs.Effect(char.ToUpper(f.Name[0]) + f.Name.Substring(1), 1f));
				else if (f.FieldType == typeof(Transform) && f.GetValue(c) == null && f.Name.EndsWith("Point"))
					f.SetValue(c, Obj(f.Name, c.transform, new Vector3(0, 1, 0.8f)).transform);
			}
		}
	}
}
