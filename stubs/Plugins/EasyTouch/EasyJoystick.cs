// Stand-in for EasyTouch's EasyJoystick: the on-screen stick; the code only switches it on and off
// through `enable`.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	public bool enable = true;
}
