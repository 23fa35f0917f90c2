using UnityEngine;
using System.Collections;

/// <summary>
/// The intro sequence of a level, with its own cameras; AvatarManager plays it before the round
/// and removes it when it ends or is skipped.
/// </summary>
public class CinematicSequence : MonoBehaviour
{
	/// <summary>
	/// One camera shot: the camera travels from one point to the other in duration seconds.
	/// </summary>
	[System.Serializable]
	public class Shot
	{
		public Camera camera;
		public Transform from;
		public Transform to;
		public float duration = 2f;
	}

	public Shot[] shots = new Shot[0];

	/// <summary>
	/// Shows the shots one after the other, each through its own camera, then turns the cameras
	/// off so the player's camera takes over.
	/// </summary>
	IEnumerator launchSequence()
	{
		foreach (Shot shot in shots)
		{
			foreach (Camera cam in GetComponentsInChildren<Camera>())
				cam.enabled = cam == shot.camera;
			for (float t = 0; t < shot.duration; t += Time.deltaTime)
			{
				float f = shot.duration > 0 ? t / shot.duration : 1f;
				shot.camera.transform.position = Vector3.Lerp(shot.from.position, shot.to.position, f);
				shot.camera.transform.rotation = Quaternion.Slerp(shot.from.rotation, shot.to.rotation, f);
				yield return null;
			}
		}
		foreach (Camera cam in GetComponentsInChildren<Camera>())
			cam.enabled = false;
	}
}
