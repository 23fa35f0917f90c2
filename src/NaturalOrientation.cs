/*
 * Integer codes for orientation kinds and for screen rotation in quarter turns, where ROTATION_90
 * is 1 and ROTATION_270 is 3; PORTRAIT equals ROTATION_0.
 */
using UnityEngine;

public class NaturalOrientation : MonoBehaviour {
	
	public static int ORIENTATION_UNDEFINED = 0;
	public static int ORIENTATION_PORTRAIT = 1;
	public static int ORIENTATION_LANDSCAPE = 2;

	public static int ROTATION_0 = 0;
	public static int ROTATION_180 = 2;
	public static int ROTATION_270 = 3;
	public static int ROTATION_90 = 1;
	
	public static int PORTRAIT = ROTATION_0;
	public static int PORTRAIT_UPSIDEDOWN = 1;
	public static int LANDSCAPE = 2;
	public static int LANDSCAPE_LEFT = 3;
	
}
