// Stand-in for EasyTouch's EasyButton: an on-screen button with a name and an `enable` switch. The
// host presses it (Press); a press of an enabled, active button raises On_ButtonDown then On_ButtonUp
// with the button's name.
using UnityEngine;

public class EasyButton : MonoBehaviour
{
	public delegate void ButtonDownHandler(string buttonName);
	public delegate void ButtonUpHandler(string buttonName);

	public static event ButtonDownHandler On_ButtonDown;
	public static event ButtonUpHandler On_ButtonUp;

	public string buttonName = "Button";
	public bool enable = true;

	/// <summary>Presses and releases this button; false (and nothing raised) when it is off or inactive.</summary>
	public bool Press()
	{
		if (!enable || !enabled || !gameObject.activeInHierarchy)
			return false;
		if (On_ButtonDown != null) On_ButtonDown(buttonName);
		if (On_ButtonUp != null) On_ButtonUp(buttonName);
		return true;
	}

	/// <summary>Presses the active button with that name; false when there is none or it is off.</summary>
	public static bool Press(string buttonName)
	{
		foreach (EasyButton b in (EasyButton[])FindObjectsOfType(typeof(EasyButton)))
			if (b.buttonName == buttonName)
				return b.Press();
		return false;
	}
}
