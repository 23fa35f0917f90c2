using UnityEngine;
using System.Collections;

/// <summary>
/// Sits at the door a nurse lane's nurse comes through. The lane opens its doors when it spawns
/// the nurse and hands her to this trigger (startDetection); once she has come within
/// detectionRadius of the door, or is gone, the trigger closes the doors again.
/// </summary>
public class NurseDoorPositionTrigger : MonoBehaviour
{
	public float detectionRadius = 1.5f;

	private IEnumerator startDetection(Transform nurse)
	{
		while (nurse != null && Vector3.Distance(nurse.position, transform.position) > detectionRadius)
		{
			yield return null;
		}
		foreach (LaneController lane in FindObjectsOfType(typeof(LaneController)) as LaneController[])
		{
			if (lane.nurseTriggerObject == this && lane.doorEvent != null)
				lane.openDoorsForNurse(false);
		}
	}
}
