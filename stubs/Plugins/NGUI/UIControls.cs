// Stand-in for NGUI's layout and button helpers that the code only holds or configures:
// UIDraggablePanel (drag callbacks), UIGrid, UIAnchor (relative offset), UIImageButton and
// UIButtonSound (the clip a click would play; no sound is output here).
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public delegate void OnDragBegin();
	public delegate void OnDragFinished();

	public OnDragBegin onDragBegin;
	public OnDragFinished onDragFinished;
}

public class UIGrid : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset = Vector2.zero;
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
}

public class UIButtonSound : MonoBehaviour
{
	public AudioClip audioClip;
	public float volume = 1f;
	public float pitch = 1f;
}
