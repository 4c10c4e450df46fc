// Stand-in for the UnityEngine immediate-mode GUI and procedural (substance) materials: controls
// are laid top to bottom in their window, and a click that the start passes on presses the control
// under it. Nothing is drawn; GUI.drawn lists the controls of the last frame and where they lie.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		// A click waiting for this frame's OnGUI, in screen coordinates from the top left.
		public static Vector2? click;
		public static List<KeyValuePair<string, Rect>> drawn = new List<KeyValuePair<string, Rect>>();
		static Vector2 origin;

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			origin = new Vector2(clientRect.x, clientRect.y);
			GUILayout.width = clientRect.width;
			GUILayout.y = 20;
			func(id);
			origin = new Vector2();
			return clientRect;
		}

		public static bool Button(Rect position, string text) { return Pressed(position, text); }

		internal static void Place(Rect local, string text)
		{
			drawn.Add(new KeyValuePair<string, Rect>(text, new Rect(local.x + origin.x, local.y + origin.y, local.width, local.height)));
		}

		// True when the waiting click falls inside the control, which uses the click up.
		internal static bool Pressed(Rect local, string text)
		{
			Place(local, text);
			if (click == null) return false;
			Vector2 p = new Vector2(click.Value.x - origin.x, click.Value.y - origin.y);
			if (!local.Contains(p)) return false;
			Event.current.mousePosition = p;
			click = null;
			return true;
		}
	}

	public static class GUILayout
	{
		internal static float width, y;
		internal static Rect last;

		static Rect Next(float w, float h)
		{
			last = new Rect(6, y, w, h);
			y += h + 2;
			return last;
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void Label(string text) { GUI.Place(Next(width - 12, 20), text); }

		public static float HorizontalSlider(float value, float leftValue, float rightValue)
		{
			Rect r = Next(width - 12, 20);
			if (!GUI.Pressed(r, "slider")) return value;
			return leftValue + Mathf.Clamp01((Event.current.mousePosition.x - r.x) / r.width) * (rightValue - leftValue);
		}

		public static bool RepeatButton(Texture image) { return GUI.Pressed(Next(image.width, image.height), "picker"); }

		public static int SelectionGrid(int selected, string[] texts, int xCount)
		{
			Rect r = Next(width - 12, (texts.Length + xCount - 1) / xCount * 20);
			if (!GUI.Pressed(r, string.Join("|", texts))) return selected;
			Vector2 p = Event.current.mousePosition;
			return Math.Min((int)((p.y - r.y) / 20) * xCount + (int)((p.x - r.x) / (r.width / xCount)), texts.Length - 1);
		}
	}

	public static class GUILayoutUtility
	{
		public static Rect GetLastRect() { return GUILayout.last; }
	}

	public class Event
	{
		public static Event current = new Event();
		public Vector2 mousePosition;
	}

	public enum ProceduralPropertyType { Boolean, Float, Vector2, Vector3, Vector4, Color3, Color4, Enum, Texture }

	public class ProceduralPropertyDescription
	{
		public string name;
		public ProceduralPropertyType type;
		public bool hasRange;
		public float minimum, maximum;
		public string[] enumOptions;
	}

	// Keeps each property's value as the scene's substance declares it.
	public class ProceduralMaterial : Material
	{
		ProceduralPropertyDescription[] properties;
		Dictionary<string, object> values = new Dictionary<string, object>();

		public ProceduralMaterial(string name, ProceduralPropertyDescription[] properties, params object[] initialValues) : base(name)
		{
			this.properties = properties;
			for (int i = 0; i < properties.Length; i++) values[properties[i].name] = initialValues[i];
		}

		public ProceduralPropertyDescription[] GetProceduralPropertyDescriptions() { return properties; }
		public float GetProceduralFloat(string inputName) { return Convert.ToSingle(values[inputName]); }
		public void SetProceduralFloat(string inputName, float value) { values[inputName] = value; }
		public Color GetProceduralColor(string inputName) { return (Color)values[inputName]; }
		public void SetProceduralColor(string inputName, Color value) { values[inputName] = value; }
		public int GetProceduralEnum(string inputName) { return Convert.ToInt32(values[inputName]); }
		public void SetProceduralEnum(string inputName, int value) { values[inputName] = value; }

		// There is no renderer to rebuild for.
		public void RebuildTextures() { }
	}
}
