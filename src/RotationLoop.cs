/*
 * Spins its object every frame about the single axis chosen by rotationType, by 10 × speed degrees
 * per frame. The rate therefore follows the frame rate, and the axis is fixed in Awake.
 */
using UnityEngine;

public class RotationLoop : MonoBehaviour
{
	public float speed;
	private Vector3 updateVector;
	public ModelRotationLoopType rotationType = ModelRotationLoopType.Y;

	private void Awake()
	{
		switch (this.rotationType)
		{
		case ModelRotationLoopType.X:
			this.updateVector = new Vector3(10f * this.speed, 0f, 0f);
			break;
		case ModelRotationLoopType.Y:
			this.updateVector = new Vector3(0f, 10f * this.speed, 0f);
			break;
		case ModelRotationLoopType.Z:
			this.updateVector = new Vector3(0f, 0f, 10f * this.speed);
			break;
		}
	}
	
	private void Update()
	{
		base.transform.Rotate(this.updateVector);
	}
}
