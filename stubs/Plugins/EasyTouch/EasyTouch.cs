// Stand-in for EasyTouch: the static touch events (start, down while held, up) with their Gesture.
// There is no touch screen here: the host raises touches through TouchStart/TouchMove/TouchEnd, or
// Touch for a whole tap.
using System.Collections.Generic;
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
	public delegate void TouchStartHandler(Gesture gesture);
	public delegate void TouchDownHandler(Gesture gesture);
	public delegate void TouchUpHandler(Gesture gesture);

	public static event TouchStartHandler On_TouchStart;
	public static event TouchDownHandler On_TouchDown;
	public static event TouchUpHandler On_TouchUp;

	class Finger { public Vector2 start; public Vector2 last; public float startTime; public float lastTime; }
	static readonly Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();

	/// <summary>A finger goes down at position (screen pixels, origin bottom-left).</summary>
	public static void TouchStart(int fingerIndex, Vector2 position)
	{
		fingers[fingerIndex] = new Finger { start = position, last = position, startTime = Time.time, lastTime = Time.time };
		Gesture g = Make(fingerIndex, position);
		if (On_TouchStart != null) On_TouchStart(g);
	}

	/// <summary>A held finger is at position (raises On_TouchDown with the move since the last call).</summary>
	public static void TouchMove(int fingerIndex, Vector2 position)
	{
		if (!fingers.ContainsKey(fingerIndex)) TouchStart(fingerIndex, position);
		Gesture g = Make(fingerIndex, position);
		if (On_TouchDown != null) On_TouchDown(g);
	}

	/// <summary>A finger leaves the screen at position.</summary>
	public static void TouchEnd(int fingerIndex, Vector2 position)
	{
		if (!fingers.ContainsKey(fingerIndex)) TouchStart(fingerIndex, position);
		Gesture g = Make(fingerIndex, position);
		fingers.Remove(fingerIndex);
		if (On_TouchUp != null) On_TouchUp(g);
	}

	/// <summary>A tap: one finger goes down, is held and lifts at position.</summary>
	public static void Touch(Vector2 position)
	{
		int finger = 0;
		while (fingers.ContainsKey(finger)) finger++;
		TouchStart(finger, position);
		TouchMove(finger, position);
		TouchEnd(finger, position);
	}

	static Gesture Make(int fingerIndex, Vector2 position)
	{
		Finger f = fingers[fingerIndex];
		Gesture g = new Gesture();
		g.fingerIndex = fingerIndex;
		g.touchCount = fingers.Count;
		g.startPosition = f.start;
		g.position = position;
		g.deltaPosition = position - f.last;
		g.deltaTime = Time.time - f.lastTime;
		g.actionTime = Time.time - f.startTime;
		f.last = position;
		f.lastTime = Time.time;
		return g;
	}
}

/// <summary>What EasyTouch tells about one touch.</summary>
public class Gesture
{
	public int fingerIndex;
	public int touchCount;
	public Vector2 startPosition;
	public Vector2 position;
	public Vector2 deltaPosition;
	public float deltaTime;
	public float actionTime;

	/// <summary>Whether the touch is inside rect; a GUI rect counts y from the top of the screen.</summary>
	public bool IsInRect(Rect rect, bool guiRect = false)
	{
		float y = guiRect ? Screen.height - position.y : position.y;
		return position.x >= rect.x && position.x <= rect.x + rect.width && y >= rect.y && y <= rect.y + rect.height;
	}
}
