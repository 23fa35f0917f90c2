/*
 * Adds a component whose Awake is empty, so it does nothing at startup.
 */
using UnityEngine;

public class DisableAutoRotation : MonoBehaviour {
	
	private void Awake() {
	}
}
