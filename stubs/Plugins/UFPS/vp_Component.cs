// Stand-in for UFPS's vp_Component: the base of the camera, weapon and shooter components. It keeps
// Delta (the frame's scaled time in 60 fps frames), a state manager, and calls Init once on Start.
using UnityEngine;

public class vp_Component : MonoBehaviour
{
	vp_StateManager stateManager;
	float delta = 1f;

	/// <summary>This frame's scaled time in 60ths of a second (1 at 60 fps).</summary>
	public float Delta { get { return delta; } }

	public vp_StateManager StateManager
	{
		get
		{
			if (stateManager == null) stateManager = new vp_StateManager(this);
			return stateManager;
		}
	}

	protected void Awake()
	{
		if (stateManager == null) stateManager = new vp_StateManager(this);
	}

	protected void Start()
	{
		Init();
	}

	protected void Update()
	{
		delta = Time.deltaTime * 60f;
	}

	/// <summary>Called once from Start, after Awake has run on every object.</summary>
	protected virtual void Init()
	{
	}

	/// <summary>Applies the inspector values to the running component.</summary>
	public virtual void Refresh()
	{
	}
}

/// <summary>Stand-in for UFPS's vp_StateManager. No presets are defined here, so Reset only re-applies the component's values.</summary>
public class vp_StateManager
{
	readonly vp_Component component;

	public vp_StateManager(vp_Component component) { this.component = component; }

	public void Reset()
	{
		component.Refresh();
	}
}
