// Stand-in for EasyTouch's EasyJoystick: an on-screen stick with a name and an `enable` switch. The
// host sets its value (SetAxis); an off or inactive stick reads zero.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	public string joystickName = "Joystick";
	public bool enable = true;

	Vector2 axis = Vector2.zero;

	/// <summary>The stick's position, each axis from -1 to 1.</summary>
	public Vector2 JoystickAxis
	{
		get { return enable && enabled && gameObject.activeInHierarchy ? axis : Vector2.zero; }
	}

	public void SetAxis(Vector2 value)
	{
		axis = new Vector2(Mathf.Clamp(value.x, -1f, 1f), Mathf.Clamp(value.y, -1f, 1f));
	}
}
