// Stand-in for Unity's immediate-mode GUI: what OnGUI draws is recorded each frame for the host to print,
// and the host can press a button by its caption or type into the N-th text field.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static GUISkin skin = new GUISkin();
		public static bool enabled = true;
		public static int depth;
		static List<string> drawing = new List<string>();
		static string pendingPress;
		static readonly Dictionary<int, string> pendingText = new Dictionary<int, string>();
		static int fieldIndex;

		/// <summary>What OnGUI drew in the last frame, one line an element.</summary>
		public static IReadOnlyList<string> LastFrame { get; private set; } = new List<string>();
		/// <summary>Host: the button with this caption is pressed in the next frame that draws it.</summary>
		public static void Press(string caption) { pendingPress = caption; }
		/// <summary>Host: the N-th text field (from 1, in drawing order) gets this text in the next frame.</summary>
		public static void Type(int index, string text) { pendingText[index] = text; }

		internal static void BeginFrame() { drawing = new List<string>(); fieldIndex = 0; }
		internal static void EndFrame() { LastFrame = drawing; }
		internal static void Reset() { drawing = new List<string>(); LastFrame = drawing; pendingPress = null; pendingText.Clear(); color = Color.white; }

		public static void Label(Rect position, string text) { drawing.Add("label: " + text); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
		public static void Label(Rect position, string text, string style) { Label(position, text); }
		public static void Label(Rect position, Texture image) { drawing.Add("texture: " + image?.name); }
		public static void Box(Rect position, string text) { drawing.Add("box: " + text); }
		public static void Box(Rect position, string text, GUIStyle style) { Box(position, text); }
		/// <summary>
		/// An empty caption with a style name records nothing here, unlike Unity, which still draws
		/// the styled box.
		/// </summary>
		public static void Box(Rect position, string text, string style) { if (text.Length > 0) Box(position, text); }
		public static void DrawTexture(Rect position, Texture image) { drawing.Add("texture: " + image?.name); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode mode) { DrawTexture(position, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode mode, bool alphaBlend) { DrawTexture(position, image); }
		public static bool Button(Rect position, string text)
		{
			drawing.Add("button: " + text);
			// A button counts as clicked only when the host has pressed its exact caption, and the
			// first button drawn with that caption takes the press, unlike Unity, which reports a
			// mouse click inside the rect.
			if (pendingPress == null || pendingPress != text) return false;
			pendingPress = null;
			return true;
		}
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }
		/// <summary>A button without a caption is named by its style, e.g. "[skipButton]".</summary>
		public static bool Button(Rect position, string text, string style) { return Button(position, text.Length > 0 ? text : "[" + style + "]"); }
		public static string TextField(Rect position, string text)
		{
			fieldIndex++;
			if (pendingText.TryGetValue(fieldIndex, out string typed)) { pendingText.Remove(fieldIndex); text = typed; }
			drawing.Add("field " + fieldIndex + ": " + text);
			return text;
		}
		/// <summary>
		/// maxLength is ignored here, unlike Unity, which cuts the typed text to that length.
		/// </summary>
		public static string TextField(Rect position, string text, int maxLength) { return TextField(position, text); }
		public static string TextField(Rect position, string text, GUIStyle style) { return TextField(position, text); }
	}

	public enum EventType { MouseDown, MouseUp, KeyDown = 4, KeyUp, Repaint = 7, Layout, Used = 12 }
	/// <summary>The GUI event of the frame: the first key that went up, else down, else a repaint.</summary>
	public class Event
	{
		public EventType type = EventType.Repaint;
		public KeyCode keyCode;
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
		public static Event current { get { return Input.CurrentEvent(); } }
		public void Use() { type = EventType.Used; }
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public class GUIStyle
	{
		public int fontSize;
		public Font font;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
	}
	public class GUIStyleState { public Color textColor = Color.white; public Texture2D background; }
	public class Font : Object { }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle(), textField = new GUIStyle();
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		LeftShift = 304, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public float distance;
		public Transform transform { get { return collider?.transform; } }
		public Rigidbody rigidbody { get { return collider?.attachedRigidbody; } }
	}

	/// <summary>Rays, lines and spheres tested against the colliders' world boxes; no simulation beyond Rigidbody motion.</summary>
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (Object o in Engine.FindObjects(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
			}
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			float best = distance;
			bool found = false;
			foreach (Collider c in Colliders(layerMask))
			{
				// Hits are tested against each collider's world bounding box, unlike Unity, which
				// uses the collider's real shape, and the reported normal is the reversed ray
				// direction rather than the surface normal.
				if (c.bounds.IntersectRay(ray, out float d) && d <= best)
				{
					best = d; found = true;
					hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = -ray.direction };
				}
			}
			return found;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) { return Raycast(new Ray(origin, direction), out hit, distance, layerMask); }

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask) { return Raycast(new Ray(start, end - start), out hit, (end - start).magnitude, layerMask); }

		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			foreach (Collider c in Colliders(layerMask))
			{
				Bounds b = c.bounds;
				Vector3 nearest = Vector3.Max(b.min, Vector3.Min(b.max, position));
				if ((nearest - position).sqrMagnitude <= radius * radius) return true;
			}
			return false;
		}
	}
}
