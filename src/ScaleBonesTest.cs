using UnityEngine;

/// <summary>
/// Hides a lost limb: once scaleAndMakeInvisible is set, the bone it sits on is scaled to zero.
/// </summary>
public class ScaleBonesTest : MonoBehaviour
{
	public bool scaleAndMakeInvisible = false;

	/// <summary>
	/// After the animation has posed the bone, so the pose cannot scale it back.
	/// </summary>
	void LateUpdate()
	{
		if (scaleAndMakeInvisible)
			transform.localScale = Vector3.zero;
	}
}
