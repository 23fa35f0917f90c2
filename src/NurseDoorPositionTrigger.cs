using UnityEngine;

/// <summary>
/// Sits at the door a nurse lane's nurse comes through; the lane hands it the spawned nurse.
/// </summary>
public class NurseDoorPositionTrigger : MonoBehaviour
{
}
