/*
 * Plain data component holding an int, a string and a selection flag.
 */
using UnityEngine;

public class ButtonMessageParameters : MonoBehaviour
{
	public int intParam;
	public string stringParam;
	public bool selected;
}
