// Stand-in for UFPS's vp_FPSWeapon: a weapon held in front of the FPS camera. Its local position and
// rotation follow springs resting at PositionOffset and RotationOffset, so forces (falls, shakes,
// recoil) push it and it settles back. Only what the camera calls is kept.
using UnityEngine;

public class vp_FPSWeapon : vp_Component
{
	public Vector3 PositionOffset = new Vector3(0.15f, -0.15f, -0.15f);
	public Vector3 RotationOffset = Vector3.zero;
	public Vector3 PositionExitOffset = new Vector3(0f, -1f, 0f);
	public Vector3 RotationExitOffset = new Vector3(40f, 0f, 0f);
	public Vector3 PositionPivot = Vector3.zero;
	public float PositionSpringStiffness = 0.01f;
	public float PositionSpringDamping = 0.25f;
	public float RotationSpringStiffness = 0.01f;
	public float RotationSpringDamping = 0.25f;
	public float PositionKneeling = 0.06f;
	public float RotationKneeling = 0f;
	public float RenderingFieldOfView = 35f;
	public AudioClip SoundWield;
	public AudioClip SoundUnWield;

	protected vp_Spring m_PositionSpring;
	protected vp_Spring m_RotationSpring;
	Vector3 defaultPosition, defaultRotation;

	/// <summary>The offsets set in the inspector, where the weapon rests when raised.</summary>
	public Vector3 DefaultPosition { get { return defaultPosition; } }
	public Vector3 DefaultRotation { get { return defaultRotation; } }

	protected new void Awake()
	{
		base.Awake();
		defaultPosition = PositionOffset;
		defaultRotation = RotationOffset;
		Springs();
		SnapSprings();
	}

	// The springs are made on first use, so a weapon that was never active can still be set up.
	void Springs()
	{
		if (m_PositionSpring != null)
			return;
		m_PositionSpring = new vp_Spring(transform, vp_Spring.TransformType.Position);
		m_RotationSpring = new vp_Spring(transform, vp_Spring.TransformType.Rotation);
		Refresh();
	}

	protected new void Update()
	{
		base.Update();
		Springs();
		m_PositionSpring.FixedUpdate();
		m_RotationSpring.FixedUpdate();
	}

	public override void Refresh()
	{
		if (m_PositionSpring == null)
			return;
		m_PositionSpring.Stiffness = Vector3.one * PositionSpringStiffness;
		m_PositionSpring.Damping = Vector3.one - Vector3.one * PositionSpringDamping;
		m_PositionSpring.RestState = PositionOffset;
		m_RotationSpring.Stiffness = Vector3.one * RotationSpringStiffness;
		m_RotationSpring.Damping = Vector3.one - Vector3.one * RotationSpringDamping;
		m_RotationSpring.RestState = RotationOffset;
	}

	/// <summary>Pushes the weapon down (and tilts it) by a landing of the given strength.</summary>
	public void ApplyFallImpact(float impact)
	{
		Springs();
		m_PositionSpring.AddForce(new Vector3(0f, -impact * PositionKneeling, 0f));
		m_RotationSpring.AddForce(new Vector3(impact * RotationKneeling, 0f, 0f));
	}

	public void AddForce(Vector3 positional, Vector3 angular)
	{
		Springs();
		m_PositionSpring.AddForce(positional);
		m_RotationSpring.AddForce(angular);
	}

	/// <summary>Puts the weapon at rest at once.</summary>
	public void SnapSprings()
	{
		Springs();
		m_PositionSpring.RestState = PositionOffset;
		m_PositionSpring.State = PositionOffset;
		m_PositionSpring.Stop();
		m_RotationSpring.RestState = RotationOffset;
		m_RotationSpring.State = RotationOffset;
		m_RotationSpring.Stop();
		transform.localPosition = PositionOffset;
		transform.localEulerAngles = RotationOffset;
	}

	/// <summary>Sets the field of view of the weapon camera (a Camera child of the FPS camera).</summary>
	public void SnapZoom()
	{
		Transform holder = transform.parent;
		Transform fpsCamera = holder != null ? holder.parent : null;
		if (fpsCamera == null)
			return;
		foreach (Transform child in fpsCamera)
		{
			Camera c = child.GetComponent<Camera>();
			if (c != null)
			{
				c.fov = RenderingFieldOfView;
				return;
			}
		}
	}

	/// <summary>Moves the weapon's "Pivot" marker child (when it has one) to PositionPivot.</summary>
	public void SnapPivot()
	{
		Transform pivot = transform.Find("Pivot");
		if (pivot != null)
			pivot.localPosition = PositionPivot;
	}

	/// <summary>Shows or hides the weapon's "Pivot" marker child, when it has one.</summary>
	public void SetPivotVisible(bool visible)
	{
		Transform pivot = transform.Find("Pivot");
		if (pivot != null && pivot.renderer != null)
			pivot.renderer.enabled = visible;
	}
}
