// Stand-in for NGUI's UICamera: the camera that turns touches into UI events. When a tap ends (mouse
// button 0 released), the UI object under it gets OnClick: the nearest collider on the event layers
// met by the ray along this camera's view (the stand-in camera casts every point straight ahead).
// With several UI cameras, the first one handles the tap, so one tap clicks one object.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public LayerMask eventReceiverMask = -1;

	void Update()
	{
		if (!Input.GetMouseButtonUp(0) || camera == null || FindObjectOfType(typeof(UICamera)) != this)
			return;
		RaycastHit hit;
		if (Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, camera.farClipPlane, eventReceiverMask))
			hit.collider.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}
