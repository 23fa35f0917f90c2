// Stand-in for UFPS's vp_Spring: a damped spring that pulls State towards RestState and writes it to
// a transform's position, rotation or scale (set, or added on top for the Additive kinds) each
// FixedUpdate.
using UnityEngine;

public class vp_Spring
{
	public enum TransformType { Position, PositionAdditive, Rotation, RotationAdditive, Scale, ScaleAdditive }

	public Vector3 State = Vector3.zero;
	public Vector3 RestState = Vector3.zero;
	public Vector3 Stiffness = new Vector3(0.5f, 0.5f, 0.5f);
	public Vector3 Damping = new Vector3(0.75f, 0.75f, 0.75f);
	public float MinVelocity = 0.0000001f;
	public Vector3 MinState = new Vector3(-10000f, -10000f, -10000f);
	public Vector3 MaxState = new Vector3(10000f, 10000f, 10000f);

	readonly Transform transform;
	readonly TransformType type;
	Vector3 velocity = Vector3.zero;

	public vp_Spring(Transform transform, TransformType type)
	{
		this.transform = transform;
		this.type = type;
		switch (type)
		{
			case TransformType.Position: State = transform.localPosition; break;
			case TransformType.Rotation: State = transform.localEulerAngles; break;
			case TransformType.Scale: State = transform.localScale; break;
		}
		RestState = State;
	}


	/// <summary>One step: the pull towards rest is added to the velocity, damped, and moves the state.</summary>
	public void FixedUpdate()
	{
		velocity += Vector3.Scale(RestState - State, Stiffness);
		velocity = Vector3.Scale(velocity, Damping);
		if (velocity.sqrMagnitude < MinVelocity * MinVelocity)
			velocity = Vector3.zero;
		State += velocity;
		State = new Vector3(Mathf.Clamp(State.x, MinState.x, MaxState.x), Mathf.Clamp(State.y, MinState.y, MaxState.y), Mathf.Clamp(State.z, MinState.z, MaxState.z));
		Apply();
	}

	public void AddForce(Vector3 force)
	{
		velocity += force;
	}

	public void AddForce(float x, float y, float z)
	{
		AddForce(new Vector3(x, y, z));
	}

	/// <summary>Stops the motion where it is.</summary>
	public void Stop()
	{
		velocity = Vector3.zero;
	}

	void Apply()
	{
		if (transform == null)
			return;
		switch (type)
		{
			case TransformType.Position: transform.localPosition = State; break;
			case TransformType.PositionAdditive: transform.localPosition += State; break;
			case TransformType.Rotation: transform.localEulerAngles = State; break;
			case TransformType.RotationAdditive: transform.localEulerAngles += State; break;
			case TransformType.Scale: transform.localScale = State; break;
			case TransformType.ScaleAdditive: transform.localScale += State; break;
		}
	}
}
