/*
 * Drives a first-person camera. It turns mouse input, or touch-drag input from EasyTouch, into yaw
 * and pitch, and adds spring-driven motion for fall impacts, bobbing, strafing roll, shake,
 * earthquakes and explosions. It also manages an alphabetically sorted list of child weapons and
 * switches between them with a timed lower-and-raise sequence. Update reads input, feeds forces
 * into three vp_Spring objects, steps them, then pulls the camera out of geometry; LateUpdate
 * afterwards writes yaw to the parent and yaw plus pitch to the camera. The springs are built in
 * Awake, so Refresh, SnapSprings and the force methods need Awake to have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class vp_FPSCamera : vp_Component {

	public delegate void BobStepDelegate();
	public delegate void WeaponSwitchDelegate();
	
	// character components
	protected CharacterController Controller = null;
	
	// mouse look
	public Vector2 MouseSensitivity = new Vector2(5, 5);
	/// <summary>
	/// Number of recent input samples kept for smoothing; UpdateMouseLook clamps it to 1..20 each
	/// frame, so out-of-range inspector values are corrected at runtime.
	/// </summary>
	public int MouseSmoothSteps = 10;
	/// <summary>
	/// Per-sample falloff for older input samples; it is clamped to 0..1 and divided by Delta
	/// before each multiplication.
	/// </summary>
	public float MouseSmoothWeight = 0.5f; 
	public bool MouseAcceleration = false;
	/// <summary>
	/// Acceleration magnitude at or below this value is treated as zero, so slow movement gets no
	/// sensitivity boost.
	/// </summary>
	public float MouseAccelerationThreshold = 0.4f;
	protected	Vector2 m_MouseMove = Vector2.zero;
	protected List<Vector2> m_MouseSmoothBuffer = new List<Vector2>();
	
	// rendering
	public float RenderingFieldOfView = 60.0f;
	public float RenderingZoomDamping = 0.5f;
	/// <summary>
	/// Time at which an FOV transition should finish; Zoom sets it to now plus
	/// RenderingZoomDamping.
	/// </summary>
	protected float m_FinalZoomTime = 0.0f;
	
	// positional
	public Vector3 PositionOffset = new Vector3(0.0f, 1.75f, 0.1f);
	/// <summary>
	/// Lowest local Y the camera may have; it is enforced directly in DoCameraCollision and through
	/// the springs' MinState in Refresh.
	/// </summary>
	public float PositionGroundLimit = -1.5f;
	public float PositionSpringStiffness = 0.01f;
	public float PositionSpringDamping = 0.25f;
	public float PositionSpring2Stiffness = 0.95f;
	public float PositionSpring2Damping = 0.25f;
	public float PositionKneeling = 0.025f;
	protected vp_Spring m_PositionSpring = null;
	protected vp_Spring m_PositionSpring2 = null;
	
	// rotational
	public Vector2 RotationPitchLimit = new Vector2(-90,90);
	public Vector2 RotationYawLimit = new Vector2(-360, 360);
	public float RotationSpringStiffness = 0.01f;
	public float RotationSpringDamping = 0.25f;
	public float RotationKneeling = 0.025f;
	public float RotationStrafeRoll = 0.01f;
	protected vp_Spring m_RotationSpring = null;
	protected float m_Pitch = 0.0f;
	protected float m_Yaw = 0.0f;
	protected float m_Roll = 0.0f;
	protected Vector2 m_InitialRotation = Vector2.zero;
	
	// shake
	public Vector3 ShakeAmplitude = new Vector3(10, 10, 0);
	public float ShakeSpeed = 0;
	protected Vector3 m_Shake = Vector3.zero;
	
	// bopping
	public Vector4 BobRate = Vector4.zero;
	public Vector4 BobAmplitude = Vector4.zero;
	public float BobInputVelocityScale = 1;
	public float BobMaxInputVelocity = 1000;
	public float BobStepThreshold = 10;
	public BobStepDelegate BobStepCallback = null;
	/// <summary>
	/// Previous frame's vertical bob value, compared with the current one to tell whether the bob
	/// is rising.
	/// </summary>
	protected float m_LastUpBob = 0;
	protected bool m_BobWasElevating = false;
	
	// impact
	protected float m_HighestFallSpeed = 0;
	protected bool m_WasGroundedLastFrame = false;
	
	// earthquake
	protected float m_EarthQuakeTime = 0.0f;
	protected Vector2 m_EarthQuakeMagnitude = Vector2.zero;
	protected float m_EarthQuakeWeaponShakeFactor = 1.0f;
	/// <summary>
	/// Scales the roll the earthquake adds; the default of zero means earthquakes add no camera
	/// roll unless a caller asks for it.
	/// </summary>
	protected float m_EarthQuakeCameraRollFactor = 0;
	
	// weapons
	protected List<GameObject> m_Weapons = new List<GameObject>(); // List of weapon GameObjects attached to this object
	protected GameObject m_WeaponCamera = null;
	protected int m_CurrentWeaponID = 0; // from 1; 0 is no weapon
	protected vp_FPSWeapon m_CurrentWeapon = null;
	protected Animation m_CurrentWeaponAnimation = null;
	protected vp_FPSShooter m_CurrentShooter = null;

    /// <summary>
    /// Player on the parent object; it is told to send ammo data once each delayed weapon switch
    /// has completed.
    /// </summary>
    protected vp_FPSPlayer m_player;
    private DataManager dataManager;
    protected vp_Timer m_SwitchWeaponTimer = null;
	protected vp_Timer m_ShowWeaponTimer = null;
	
	// misc
	protected AudioListener m_AudioListener = null;
	
	public int CurrentWeaponID
	{
		get
		{
			return this.m_CurrentWeaponID;
		}
	}
	
	public vp_FPSWeapon CurrentWeapon
	{
		get
		{
			return this.m_CurrentWeapon;
		}
	}
	
	public Animation CurrentWeaponAnimation
	{
		get
		{
			return this.m_CurrentWeaponAnimation;
		}	
	}
	
	public vp_FPSShooter CurrentShooter
	{
		get
		{
			return this.m_CurrentShooter;
		}
	}
	
	public List<GameObject> Weapons
	{
		get
		{
			return this.m_Weapons;	
		}	
	}
	
	public AudioListener AudioListener
	{
		get
		{
			return this.m_AudioListener;	
		}	
	}
	public Vector3 PositionSpring
	{
		get
		{
			return m_PositionSpring.State;		
		}	
	}
	
	/// <summary>
	/// Yaw in x and pitch in y; the setter takes pitch with the opposite sign to the internal field
	/// and wraps values above 90, so 350 becomes -10 and is stored as a pitch of 10.
	/// </summary>
	public Vector2 Angle
	{
		get
		{
			return new Vector2(this.m_Yaw, this.m_Pitch);	
		}
		set
		{
			if(value.y > 90)
				value.y = value.y-360;
			// Clearing the initial rotation makes the new angles absolute instead of relative to
			// the rotation captured in Awake.
			this.m_InitialRotation = Vector2.zero;			
			this.m_Yaw = value.x;			
			this.m_Pitch = -value.y;
		}	
	}
	private GyroController gyroController;
	
	/// <summary>
	/// Orders weapon GameObjects by name, ignoring case, so weapon ID 1 is the first name
	/// alphabetically.
	/// </summary>
	public class WeaponComparer : System.Collections.IComparer
	{
		public WeaponComparer(){}
		int System.Collections.IComparer.Compare( System.Object x, System.Object y )
		{
			return new System.Collections.CaseInsensitiveComparer().Compare( ((GameObject)x).name, ((GameObject)y).name );	
		}
	}
	
	protected new void Awake()
	{
		base.Awake();
        dataManager = DataManager.GetInstance();
        // Divisor for touch deltas scaled to screen width: 10 at 1920 pixels wide and 5 at 960, so
        // a drag across the same fraction of the screen gives a similar look delta.
        screenWidthFactor = 10f * (Screen.width / (1920f));
        // Rightmost 15 percent of the screen, full height; drags that are inside it do not move
        // the view.
        reservedGUIArea = new Rect(Screen.width - Screen.width * 0.15f, 0f, Screen.width * 0.15f, Screen.height);
        m_player  = base.transform.parent.gameObject.GetComponent<vp_FPSPlayer>();
		// The CharacterController is taken from the root object, and its velocity and grounded
		// state drive impacts, bob, sway and earthquakes.
		this.Controller = this.transform.root.GetComponent<CharacterController>();	
	
		// store rotation input for first frame
		this.m_InitialRotation = new Vector2(this.transform.eulerAngles.y, this.transform.eulerAngles.x);

        // The player object and its direct children go on layer 30, which the main camera's
        // culling mask and the collision linecast below both leave out.
        this.transform.parent.gameObject.layer = 30;

        foreach (Transform child in this.transform.parent)
        {
            child.gameObject.layer = 30;
        }
       
		// Clears bits 30 and 31 so the main camera does not render the player's own layer or the
		// weapon layer.
		this.camera.cullingMask &= ~((1 << 30) | (1 << 31));
		this.camera.depth = 0;
		
		// store weapon camera as default
		Camera c = null;
		foreach(Transform child in this.transform)
		{
			c = (Camera)child.GetComponent(typeof(Camera));
			if(c != null)
			{
				c.transform.localPosition = Vector3.zero;
				c.transform.localEulerAngles = Vector3.zero;
				
				c.clearFlags = CameraClearFlags.Depth;
                // int.MinValue has only bit 31 set, so the weapon camera renders layer 31 and
                // nothing else; with depth 1 and depth-only clearing it draws over the main
                // camera's image.
                c.cullingMask = int.MinValue;
				c.depth = 1;
				c.farClipPlane = 100f;
				c.nearClipPlane = 0.01f;

				c.fov = 60f;
				m_WeaponCamera = c.gameObject;
				break;
			}
		}
		
		// store weapon children in list (assigned in editor)
		vp_FPSWeapon[] weapons = this.GetComponentsInChildren<vp_FPSWeapon>();
		foreach(vp_FPSWeapon weapon in weapons)
		{
		  // Appending rather than inserting keeps discovery order until the sort below replaces it
		  // with name order.
		  this.m_Weapons.Insert(m_Weapons.Count, weapon.gameObject);
		}
		
		// sort weapon prefabs alphabetically
		System.Collections.IComparer weaponComparer = new WeaponComparer();
		this.m_Weapons.Sort(weaponComparer.Compare);
		
		// create FPS controller springs
		m_PositionSpring = new vp_Spring(this.gameObject.transform, vp_Spring.TransformType.Position);
		m_PositionSpring.MinVelocity = 0.00001f;
		// The first position spring rests at the head offset, while the second spring is additive
		// and rests at zero.
		m_PositionSpring.RestState = this.PositionOffset;
		
		m_PositionSpring2 = new vp_Spring(this.gameObject.transform, vp_Spring.TransformType.PositionAdditive);
		m_PositionSpring2.MinVelocity = 0.00001f;
		
		m_RotationSpring = new vp_Spring(this.gameObject.transform, vp_Spring.TransformType.RotationAdditive);
		m_RotationSpring.MinVelocity = 0.00001f;
		
		// create audiolistener for sound culling
		this.m_AudioListener = (AudioListener)this.gameObject.AddComponent("AudioListener");
    }
	
	/// <summary>
	/// Refresh must come before the snaps so spring stiffness, damping and limits are set before
	/// the springs are placed at rest, and SnapZoom then sets the FOV at once without an animated
	/// transition.
	/// </summary>
	protected new void Start()
	{
		base.Start();
        gyroController = this.GetComponent<GyroController>();

		// The gyroscope flag is set only when the device reports one; the rotation-vector flag
		// stays off in both cases.
		useGyroscope = false;
		useRotationVector = false;
		if (GyroController.gyroAvailable)
		{
            useGyroscope = true;
			useRotationVector = false;
		}
      
		this.Refresh();
		this.SnapSprings();
		this.SnapZoom();
	}
	
	protected override void Init(){
		base.Init();
		
		// set to first weapon, if available
		if(m_Weapons.Count > 0)
			this.SetWeapon(1);
	}
	
	public float startYaw;
	private Quaternion oldQuatVal;
	Vector3 averageAcceleration = new Vector3();
	private bool useRotationVector;
	private Quaternion quatMult;
    private bool firstUpdate = true;
    private bool useGyroscope = true;
    private Rect reservedGUIArea;
    private float screenWidthFactor;
    private Quaternion grabQuat = Quaternion.identity;
    private Quaternion startQuat;
    private bool isCameraDisabled = false;
    private bool useMouseInEditor = true;
	/// <summary>
	/// Order matters each frame: look input, then forces, then one step of each spring, then shake,
	/// and finally the collision push-back so it acts on the sprung position.
	/// </summary>
	protected void Update()
	{
        base.Update();
        // Look input runs only while alive and while a GyroController exists and is not waiting
        // for a round; with no GyroController on this object the view never turns from input.
        if (!isDead && gyroController != null && !gyroController.waitForRoundStart)
        {
            UpdateMouseLook();
        }
        else if (gyroController != null && gyroController.waitForRoundStart)
        {
            // While waiting for the round to start, the first-update flag is set again so the next
            // update after the wait is treated as a first update.
            firstUpdate = true;
        }

        UpdateForces();
		
		m_PositionSpring.FixedUpdate();
		m_PositionSpring2.FixedUpdate();
		m_RotationSpring.FixedUpdate();
		
		this.UpdateShakes();
		
		this.DoCameraCollision();
	}

    Quaternion lastOri;
    private bool startLooking;
    private Transform currentLookingAtMob;
    private Attitude grabAttitude;
 
  
    protected void LateUpdate()
	{
		// The parent body turns only about the vertical axis; pitch is zero here so the body stays
		// upright.
		Quaternion YawRotation = Quaternion.AngleAxis(m_Yaw + m_InitialRotation.x, Vector3.up);
		Quaternion PitchRotation = Quaternion.AngleAxis(0, Vector3.left);
		Quaternion rotation = YawRotation * PitchRotation;
		this.gameObject.transform.parent.transform.rotation = rotation;

        // The camera gets the same yaw plus pitch; the pitch captured in Awake is subtracted,
        // matching the sign used in the Angle setter.
        PitchRotation = Quaternion.AngleAxis(m_Pitch - m_InitialRotation.y, Vector3.left);
        rotation = YawRotation * PitchRotation;
        this.gameObject.camera.transform.rotation = rotation;
    }

    private Quaternion currentOri;
    private bool pauseUpdate;
	private float legacyYaw;

	protected void FixedUpdate()
	{
	  
	}
	
	protected void UpdateForces()
    {
        // Impact detection runs before bob so a landing frame first adds its downward force and
        // then the grounded bob force.
        DetectFallingImpact();
        DoSwaying(this.Controller.velocity);

        if (this.Controller.isGrounded)
            DoBob(this.Controller.velocity.sqrMagnitude);
        else
            DoBob(0);
		
        UpdateEarthQuake();
    }
	
	protected void DetectFallingImpact()
	{
		// detect fall impact
		if(this.Controller.velocity.y < m_HighestFallSpeed)
			m_HighestFallSpeed = this.Controller.velocity.y;
			// Checked every frame: on the first grounded frame after being airborne the lowest
			// recorded speed is applied as an impact. For example, a landing at -10 units per
			// second with a smoothDeltaTime of 1/60 gives an impact of 10.
			if(this.Controller.isGrounded && !m_WasGroundedLastFrame)
			{
				this.ApplyFallImpact(Mathf.Abs(m_HighestFallSpeed * (Time.smoothDeltaTime*60)));
				this.m_HighestFallSpeed = 0;
			}
		// Stored last so the next frame can detect the airborne-to-grounded transition.
		this.m_WasGroundedLastFrame = this.Controller.isGrounded;
	}
	
	protected void DoCameraCollision()
	{
		// Head point is the controller's position raised by the configured eye height, ignoring
		// the X and Z offsets.
		Vector3 head = Controller.transform.TransformPoint(0, PositionOffset.y, 0);
		// The ray runs from the head through the camera and one controller radius past it, so
		// walls closer than that radius are caught.
		Vector3 castEnd = this.transform.position + (this.transform.position - head).normalized * Controller.radius;
		RaycastHit hit;
		// Layers 29 and 30 are left out, so the player's own colliders on layer 30 do not count as
		// hits.
		if(Physics.Linecast(head, castEnd, out hit, ~((1 << 29) | (1 << 30))))
			if(!hit.collider.isTrigger)
				this.transform.position = hit.point - (hit.point - head).normalized * Controller.radius;
		if(this.transform.localPosition.y < this.PositionGroundLimit)			
			this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.PositionGroundLimit, this.transform.localPosition.z);
	}

	public void ApplyFallImpact(float impact)
	{
        float force = impact * PositionKneeling;
        float rotationForce = impact * RotationKneeling;

        // SmoothStep eases the scaled impact into 0..1; for example an impact of 20 with kneeling
        // 0.025 gives 0.5, which stays 0.5.
        force = Mathf.SmoothStep(0.0f, 1f, force);
        force = Mathf.Clamp01(force);
		
		rotationForce = Mathf.SmoothStep(0.0f, 1f, rotationForce);
		// Rotation force is eased twice, which pushes small impacts closer to zero and large ones
		// closer to 1 than the position force.
		rotationForce = Mathf.SmoothStep(0.0f, 1f, rotationForce);
        rotationForce = Mathf.Clamp01(rotationForce);
		
		if(m_PositionSpring != null)
			m_PositionSpring.AddForce(new Vector3(0, -force, 0));
			if(m_RotationSpring != null)
			{
			    // Roll direction is chosen at random with equal odds, and its size is twice the
			    // eased rotation force.
			    float rollForce = UnityEngine.Random.value > 0.5f ? (rotationForce*2) : -(rotationForce*2);
				m_RotationSpring.AddForce(new Vector3(0, 0, rollForce));
			}
		if(m_CurrentWeapon != null)
			m_CurrentWeapon.ApplyFallImpact(force);
	}
	
	/// <summary>
	/// Pushes the main position spring, whose rest state is the head offset.
	/// </summary>
	public void AddForce(Vector3 force)
	{
		this.m_PositionSpring.AddForce(force);	
	}
	
	public void AddForce(float x, float y, float z)
	{
		this.AddForce(new Vector3(x,y,z));
	}
	
	/// <summary>
	/// Pushes the second, additive position spring, which is stiffer by default and is used by bomb
	/// and stomp kicks.
	/// </summary>
	public void AddForce2(Vector3 force)
	{
		m_PositionSpring2.AddForce(force);	
	}
	
	public void AddForce2(float x, float y, float z)
	{
		this.AddForce2(new Vector3(x,y,z));	
	}
	
	public void AddRollForce(float force)
	{
		this.m_RotationSpring.AddForce(new Vector3(0, 0, force));
	}
	
	public void AddRotationForce(Vector3 force)
	{
		this.m_RotationSpring.AddForce(force);	
	}
	
	public void AddRotationForce(float x, float y, float z)
	{
		this.AddRotationForce(new Vector3(x,y,z));	
	}
    
    /// <summary>
    /// While disabled, look input is replaced by zero movement but the smoothing buffer still runs.
    /// </summary>
    public void disable(bool b)
    {
        isCameraDisabled = b;
    }

    public void StopCameraAndDisable()
    {
        // Pausing makes UpdateMouseLook return at once; only StopCamera with false clears it
        // again.
        pauseUpdate = true;
        isCameraDisabled = true;
        disable(true);
      
    }
    public Vector2 padValues;
    bool touchHandlersRegistered = false;

    void OnEnable()
    {
        // Guards against adding the same handlers twice if OnEnable runs more than once before
        // OnDisable.
        if (!touchHandlersRegistered)
        {
            EasyTouch.On_TouchDown += On_EasyTouchDrag;
            EasyTouch.On_TouchStart += On_EasyTouchDragStart;
            EasyTouch.On_TouchUp += On_EasyTouchDragEnd;
            touchHandlersRegistered = true;
        }
    }

    int lastFingerIndexId = -1;
    
    void On_EasyTouchDrag(Gesture gesture)
    {
        // Only the finger that started the drag moves the view, and its movement is ignored while
        // it is inside the reserved GUI area.
        if (lastFingerIndexId == gesture.fingerIndex && !gesture.IsInRect(reservedGUIArea, false))
            padValues = gesture.deltaPosition / screenWidthFactor;
    }

    void On_EasyTouchDragStart(Gesture gesture)
    {

        // The first finger down claims control; later fingers are ignored until it lifts.
        if (lastFingerIndexId == -1)
        {
            lastFingerIndexId = gesture.fingerIndex;
        }
    }

    void On_EasyTouchDragEnd(Gesture gesture)
    {
        // Releasing the controlling finger zeroes the pad values so the view stops turning and
        // frees control for the next touch.
        if (gesture.fingerIndex == lastFingerIndexId)
        {
            padValues = Vector2.zero;
            lastFingerIndexId = -1;
        }
    }

    void OnDisable()
    {
        EasyTouch.On_TouchDown -= On_EasyTouchDrag;
        EasyTouch.On_TouchStart -= On_EasyTouchDragStart;
        EasyTouch.On_TouchUp -= On_EasyTouchDragEnd;
        touchHandlersRegistered = false;
    }

    void OnDestroy()
    {
        EasyTouch.On_TouchDown -= On_EasyTouchDrag;
        EasyTouch.On_TouchStart -= On_EasyTouchDragStart;
        EasyTouch.On_TouchUp -= On_EasyTouchDragEnd;
        touchHandlersRegistered = false;
    }
    protected void UpdateMouseLook()
	{
        if (pauseUpdate)
            return;

        bool isPadEnabled = dataManager.isPadEnabled();
        bool useJoystick = false;
    

        if (!isCameraDisabled && dataManager.isPadEnabled())
        {
            // Inside this branch pad mode is always on, so pad values are the source; raw mouse
            // axes would be read only if the flag had changed between the two checks.
            m_MouseMove.x = !isPadEnabled ? Input.GetAxisRaw("Mouse X") : padValues.x;
            m_MouseMove.y = !isPadEnabled ? Input.GetAxisRaw("Mouse Y") : padValues.y;
        }
        else if (!isCameraDisabled && useJoystick)
        {
            m_MouseMove.x = Input.GetAxisRaw("Joystick X");
            m_MouseMove.y = Input.GetAxisRaw("Joystick Y");
        }
        else
        {
            m_MouseMove = Vector2.zero;
        }
        this.MouseSmoothSteps = Mathf.Clamp(this.MouseSmoothSteps, 1, 20);
		this.MouseSmoothWeight = Mathf.Clamp01(this.MouseSmoothWeight);
		// Trims the buffer to the step count before adding, so it holds at most MouseSmoothSteps
		// plus one samples.
		while(m_MouseSmoothBuffer.Count > this.MouseSmoothSteps)
			m_MouseSmoothBuffer.RemoveAt(0);
		m_MouseSmoothBuffer.Add(m_MouseMove);
		
		float weight = 1;
		Vector2 total = Vector2.zero;
		float totalWeight = 0;
		// Walks from the newest sample back to index 1, skipping the oldest sample; with only one
		// sample the loop does not run and the smoothed input is zero.
		for(int i=m_MouseSmoothBuffer.Count-1; i>0; i--)
		{
			total += m_MouseSmoothBuffer[i]*weight;
			totalWeight += 1*weight;
			// With weight 0.5 and Delta 1, samples get weights 1, 0.5, 0.25 and so on, giving a
			// weighted average that favours recent input.
			weight *= this.MouseSmoothWeight / Delta;
		}
		// A floor of 1 avoids dividing by zero when no samples were summed.
		totalWeight = Mathf.Max(1f, totalWeight);
		Vector2 mouse = total/totalWeight;

		// calculate acceleration
		float accel = 0.0f;
		float mouseX = Mathf.Abs(mouse.x);
		float mouseY = Mathf.Abs(mouse.y);
		if(this.MouseAcceleration)
		{
			// Acceleration is the smoothed input's length divided by Delta; for input (0.3, 0.4)
			// and Delta 1 it is 0.5, above the 0.4 default threshold, so sensitivity 5 becomes
			// 5.5.
			accel = Mathf.Sqrt((mouseX * mouseX) + (mouseY * mouseY)) / Delta;
			accel = (accel <= this.MouseAccelerationThreshold)? 0:accel;
		}
        if (startLooking)
        {
            // While looking at a target, each frame blends 10 percent of the way from the body's
            // current rotation toward a point half a unit above the target.
            grabQuat = Quaternion.Slerp(this.gameObject.transform.parent.gameObject.transform.rotation, Quaternion.LookRotation(currentLookingAtMob.position + Vector3.up * .5f - this.transform.position), 0.1f);
              
        }



        //legacy mouse look
        if (!isCameraDisabled && !isPadEnabled && GyroController.gyroAvailable && gyroController != null && useGyroscope)
        {
           
        }
        else if (useMouseInEditor || isPadEnabled || useJoystick)
        {
            if (startLooking || pauseUpdate)
            {
                Quaternion initial = grabQuat;
                // Yaw and pitch are reloaded from the blended rotation so input adds to where the
                // camera is being steered.
                m_Yaw = initial.eulerAngles.y;
                m_Pitch = -initial.eulerAngles.x;
                m_Roll = initial.eulerAngles.z;
                // Euler X lies in 0..360, so the negated value is wrapped into -180..180; for
                // example X of 350 gives -350, which becomes 10.
                m_Pitch = m_Pitch < -180 ? m_Pitch + 360 : m_Pitch;
                m_Pitch = m_Pitch > 180 ? m_Pitch - 360 : m_Pitch;
                m_Pitch = Mathf.Clamp(m_Pitch, this.RotationPitchLimit.x, this.RotationPitchLimit.y);

                m_Yaw += mouse.x * (this.MouseSensitivity.x + accel);
                m_Pitch += mouse.y * (this.MouseSensitivity.y + accel);
                m_Pitch = Mathf.Clamp(m_Pitch, this.RotationPitchLimit.x, this.RotationPitchLimit.y);
            }
            else
            {
                m_Yaw += mouse.x * (this.MouseSensitivity.x + accel);
                m_Pitch += mouse.y * (this.MouseSensitivity.y + accel);
                m_Pitch = Mathf.Clamp(m_Pitch, this.RotationPitchLimit.x, this.RotationPitchLimit.y);
            }       
        }
	}

    private bool initFilter = true;
    private int currentX = -270;
    private int currentY = -270;
    private int currentZ = -270;
	
    private float lowPassFactor = 0.8f;
  
    /// <summary>
    /// Blends the intermediate toward the target component by component and returns the target
    /// minus that blend; the init flag has no effect here.
    /// </summary>
    private Quaternion highPassFilterQuaternion(Quaternion intermediateValue, Quaternion targetValue, float factor, bool init)
    {
        intermediateValue.x = targetValue.x * factor + intermediateValue.x * (1.0f - factor);
        intermediateValue.y = targetValue.y * factor + intermediateValue.y * (1.0f - factor);
        intermediateValue.z = targetValue.z * factor + intermediateValue.z * (1.0f - factor);
        intermediateValue.w = targetValue.w * factor + intermediateValue.w * (1.0f - factor);

        float x = targetValue.x - intermediateValue.x;
        float y = targetValue.y - intermediateValue.y;
        float z = targetValue.z - intermediateValue.z;
        float w = targetValue.w - intermediateValue.w;

        return new Quaternion(x, y, z, w);
    }

    private Quaternion lastGyroOri;
    private Attitude lastGyroAttitude;
    private Quaternion rotToApply;


    /// <summary>
    /// With init set, the intermediate starts at the target, so the Lerp returns the target
    /// unchanged on that call.
    /// </summary>
    private Quaternion lowPassFilterQuaternion(Quaternion intermediateValue, Quaternion targetValue, float factor, bool init)
    {
        if(init)
            intermediateValue = targetValue;
        intermediateValue = Quaternion.Lerp(intermediateValue, targetValue, factor);
        return intermediateValue;
    }
	
	protected void UpdateZoom()
	{
		// The floor of 0.01 keeps the division below from being by zero.
		this.RenderingZoomDamping = Mathf.Max(this.RenderingZoomDamping, 0.01f);
		// Progress runs from 0 when Zoom is called to 1 when damping has elapsed; for example
		// damping 0.5 and 0.25 s after Zoom gives 0.5, and SmoothStep clamps later values above 1.
		float lerp = 1-(((this.m_FinalZoomTime-Time.time)/this.RenderingZoomDamping));
		this.gameObject.camera.fov = Mathf.SmoothStep(this.gameObject.camera.fov, this.RenderingFieldOfView, lerp);
	}
	
	public void Zoom()
	{
		// Starts a new FOV transition lasting RenderingZoomDamping seconds toward
		// RenderingFieldOfView.
		this.m_FinalZoomTime = Time.time + this.RenderingZoomDamping;
	}
	
	public void SnapZoom()
	{
		this.gameObject.camera.fov = this.RenderingFieldOfView;
	}
	
	protected void UpdateShakes()
	{
		if(this.ShakeSpeed != 0)
		{
			// Removes last frame's shake before adding a new one, so shake moves the view around
			// its input angles without accumulating.
			m_Yaw -= m_Shake.x;
			m_Pitch -= m_Shake.y;
			m_Shake = Vector3.Scale(vp_SmoothRandom.GetVector3Centered(this.ShakeSpeed), this.ShakeAmplitude);
			m_Yaw += m_Shake.x;
			m_Pitch += m_Shake.y;
		    m_RotationSpring.AddForce(0, 0, m_Shake.z);
		}
	}
	
	protected void DoBob(float speed)
	{
		// With either amplitude or rate all zero, no bob forces are added and no step is detected.
		if(this.BobAmplitude == Vector4.zero || this.BobRate==Vector4.zero)
			return;
		
		speed = Mathf.Min(speed*this.BobInputVelocityScale, this.BobMaxInputVelocity);
		// Rounds speed to three decimals; for example 25.12345 becomes 25.123.
		speed = Mathf.Round(speed*1000)/1000;
		
		// Amplitudes are scaled by 0.0001 and vertical bob is negated; for example speed 25 with a
		// Y amplitude of 1 gives an elevation amplitude of -0.0025.
		float elevationAmp = speed * (this.BobAmplitude.y * 0.0001f * -1);
		// Each axis oscillates as a cosine at ten times its rate value in radians per second, so
		// each axis can have its own frequency.
		float elevation = Mathf.Cos(Time.time*(BobRate.y*10)) * elevationAmp;
		
		float lateralAmp = speed * (this.BobAmplitude.x * 0.0001f);
		float lateral = Mathf.Cos(Time.time*(BobRate.x*10)) * lateralAmp;
		
		float depthAmp = speed * (this.BobAmplitude.z * 0.0001f);
		float depth = Mathf.Cos(Time.time*(BobRate.z*10)) * depthAmp;
		
		float rollAmp = speed * (this.BobAmplitude.w * 0.0001f);
		float roll = Mathf.Cos(Time.time*(BobRate.w*10)) * rollAmp;
		
		m_PositionSpring.AddForce(new Vector3(lateral, elevation, depth));
		m_RotationSpring.AddForce(new Vector3(0, 0, roll));
		  
		this.DetectBobStep(speed, elevation);
	}
	
	protected void DetectBobStep(float speed, float upBob)
	{
		if(this.BobStepCallback == null)
			return;
		// Below the threshold the previous bob value is not updated, so the first comparison after
		// speeding up uses an older value.
		if(speed < BobStepThreshold)
			return;
		
		// A step is the moment the vertical bob switches from falling to rising, which fires the
		// callback at most once per bob cycle.
		bool elevating = m_LastUpBob < upBob;
		m_LastUpBob = upBob;
		
		if(elevating && !m_BobWasElevating)
			BobStepCallback();
		
		m_BobWasElevating = elevating;
	}
	
	protected void DoSwaying(Vector3 velocity)
	{
		// Velocity is divided by 60 and turned into camera-local space; only the sideways part
		// feeds roll, so strafing right at 6 units per second adds 0.1 times RotationStrafeRoll.
		Vector3 swaying = transform.InverseTransformDirection(velocity/60);
		this.AddRollForce(swaying.x * RotationStrafeRoll);
	}
	
	protected void UpdateEarthQuake()
	{
		if(m_EarthQuakeTime > 0)
		{
			// The remaining time counts down by 0.0166 per unit of Delta; it still counts down
			// while airborne even though no forces are added then.
			m_EarthQuakeTime -= 0.0166f*this.Delta;
			
			if(!Controller.isGrounded)
				return;
			
			// X and Z shake both use the horizontal magnitude, with Y zero, and are multiplied by
			// the remaining time up to 1, so the quake fades out over its last second.
			Vector3 rot = Vector3.Scale(vp_SmoothRandom.GetVector3Centered(1), new Vector3(m_EarthQuakeMagnitude.x, 0, m_EarthQuakeMagnitude.x)) * Mathf.Min(m_EarthQuakeTime, 1);
			
			float posY = 0;
			
			// About 30 percent of frames add a vertical jolt, pointed against the side of rest the
			// spring is currently on so it pushes back toward rest.
			if(UnityEngine.Random.value < 0.3f)
			{
				posY = UnityEngine.Random.Range(0, m_EarthQuakeMagnitude.y*0.35f) * Mathf.Min(m_EarthQuakeTime, 1);
				if(m_PositionSpring.State.y >= m_PositionSpring.RestState.y)
					posY = -posY;
			}
			
			m_PositionSpring.AddForce(rot);
			m_RotationSpring.AddForce(new Vector3(0, 0, -rot.x*2)*this.m_EarthQuakeCameraRollFactor);
			
			// add extra shake to weapon, if available
			if(m_CurrentWeapon != null)
				m_CurrentWeapon.AddForce(new Vector3(0, 0, -rot.z*0.015f)*m_EarthQuakeWeaponShakeFactor, new Vector3(posY*2, -rot.x, rot.x*2)*m_EarthQuakeWeaponShakeFactor);
			
			m_PositionSpring.AddForce(new Vector3(0, posY, 0));
		}
	}
	
	/// <summary>
	/// Starts or replaces any running earthquake; a duration of zero or less does nothing.
	/// </summary>
	public void DoEarthQuake(float x, float y, float duration, float weaponShakeFactor=1, float cameraRollFactor=0)
	{
		this.m_EarthQuakeMagnitude = new Vector2(x, y);
		this.m_EarthQuakeTime = duration;
		this.m_EarthQuakeWeaponShakeFactor = weaponShakeFactor;
		this.m_EarthQuakeCameraRollFactor = cameraRollFactor;
	}
	
	public void StopEarthQuake()
	{
		this.m_EarthQuakeTime = 0;
	}
	
	public void DoBomb(float force)
	{
		// Fixed preset scaled by one force; for force 2 this gives a kick of (2, -8, 2), a roll of
		// 1 to 3.5 with random sign, and a one-second quake of magnitude (1, 1).
		this.DoBomb(new Vector3(1, -4, 1)*force, 1, 3.5f, new Vector2(force*0.5f, force*0.5f), 1f, 0.25f, 0.5f, Vector3.zero, new Vector3(-0.3f, 0.1f, 0.5f)*force);
	}
	
	public void DoBomb(Vector3 positionForce, float minRollForce, float maxRollForce, Vector2 earthQuakeForce, float earthQuakeTime, float earthQuakeWeaponShakeFactor, float earthQuakeCameraRollFactor, Vector3 weaponPositionForce, Vector3 weaponRotationForce)
	{
		// The bomb's position kick goes to the second, additive spring, not the head-offset
		// spring.
		this.AddForce2(positionForce);
		float roll = UnityEngine.Random.Range(minRollForce, maxRollForce);
		if(UnityEngine.Random.value > 0.5f)
			roll = -roll;
		this.AddRollForce(roll);
		this.DoEarthQuake(earthQuakeForce.x, earthQuakeForce.y, earthQuakeTime, earthQuakeWeaponShakeFactor, earthQuakeCameraRollFactor);
		if(this.CurrentWeapon != null)
			this.CurrentWeapon.AddForce(weaponPositionForce, weaponRotationForce);
	}
	
	public void DoStomp(float force)
	{
		AddForce2(new Vector3(0, -1, 0)*force);
		if(this.CurrentWeapon != null)
			CurrentWeapon.AddForce(Vector3.zero, new Vector3(-0.25f, 0, 0)*force);	
	}
	
	public override void Refresh()
    {
        // Outside play mode the springs do not exist, since they are created in Awake, so
        // inspector edits in the editor are ignored here.
        if (!Application.isPlaying)
            return;

        m_PositionSpring.Stiffness = new Vector3(this.PositionSpringStiffness, this.PositionSpringStiffness, this.PositionSpringStiffness);
        // Damping is stored inverted: a configured damping of 0.25 becomes 0.75 on each axis.
        m_PositionSpring.Damping = Vector3.one - new Vector3(this.PositionSpringDamping, this.PositionSpringDamping, this.PositionSpringDamping);

        m_PositionSpring2.Stiffness = new Vector3(this.PositionSpring2Stiffness, this.PositionSpring2Stiffness, this.PositionSpring2Stiffness);
        m_PositionSpring2.Damping = Vector3.one - new Vector3(this.PositionSpring2Damping, this.PositionSpring2Damping, this.PositionSpring2Damping);

        m_RotationSpring.Stiffness = new Vector3(this.RotationSpringStiffness, this.RotationSpringStiffness, this.RotationSpringStiffness);
        m_RotationSpring.Damping = Vector3.one - new Vector3(this.RotationSpringDamping, this.RotationSpringDamping, this.RotationSpringDamping);

        m_PositionSpring.MinState.y = this.PositionGroundLimit;
        m_PositionSpring.RestState = this.PositionOffset;
        // The additive spring's floor is lowered by the head height so both springs together
        // respect the ground limit; with the defaults this is -1.75 plus -1.5, giving -3.25.
        m_PositionSpring2.MinState.y = -this.PositionOffset.y + this.PositionGroundLimit;

        // Each refresh restarts the FOV transition toward the current field of view.
        this.Zoom();

        if (this.CurrentWeapon != null)
            this.CurrentWeapon.Refresh();

        if (this.CurrentShooter != null)
            this.CurrentShooter.Refresh();
    }
	public void SetAngle(float yaw, float pitch)
	{
		Angle = new Vector2(yaw, pitch);	
	}
	
	/// <summary>
	/// Puts the main position and rotation springs at rest without motion; the second position
	/// spring is not changed.
	/// </summary>
	public void SnapSprings()
	{
		if(m_PositionSpring != null)
		{
			this.m_PositionSpring.RestState = this.PositionOffset;
			this.m_PositionSpring.State = this.PositionOffset;
			this.m_PositionSpring.Stop();
		}
		if(m_RotationSpring != null)
		{
			this.m_RotationSpring.RestState = Vector3.zero;
			this.m_RotationSpring.State = Vector3.zero;
			this.m_RotationSpring.Stop();			
		}
	}
	
	public void StopSprings()
	{
		if(m_PositionSpring != null)
			this.m_PositionSpring.Stop();
		if(m_PositionSpring2 != null)
			this.m_PositionSpring2.Stop();
		
		if(m_RotationSpring != null)		
			this.m_RotationSpring.Stop();
	}
	
	/// <summary>
	/// Lowers the current weapon at once, swaps weapons after 0.15 s with the new one snapped to
	/// its lowered pose, then raises it and runs the callback after another 0.15 s.
	/// </summary>
	public void SwitchWeapon(int weapon, WeaponSwitchDelegate callback=null)
	{		
		// prevent firing current weapon during switch
		if(this.CurrentShooter != null)
			this.CurrentShooter.PreventFiring(0.5f);
		
		// lower weapon
		if(CurrentWeapon != null)
		{
			this.CurrentWeapon.StateManager.Reset();
			this.CurrentWeapon.PositionOffset = this.CurrentWeapon.PositionExitOffset;
			this.CurrentWeapon.RotationOffset = this.CurrentWeapon.RotationExitOffset;
			this.CurrentWeapon.Refresh();
			if(this.CurrentWeapon.audio != null && this.CurrentWeapon.SoundUnWield != null)
			{
				CurrentWeapon.audio.pitch = 1;
				CurrentWeapon.audio.PlayOneShot(CurrentWeapon.SoundUnWield);
			}
		}
		
		// Cancels timers from any earlier switch so rapid switches cannot run their delayed steps
		// out of order.
		this.CancelWeaponSwitch();
		
		m_SwitchWeaponTimer = vp_Timer.In(0.15f, delegate()
		{
			// switch
			this.SetWeapon(weapon);
			
			// prevent firing without moving
			if(this.CurrentShooter != null)
				this.CurrentShooter.PreventFiring(0.5f);
			
			// snap weapon into lower position
			if(this.CurrentWeapon != null)
			{
				this.CurrentWeapon.RotationOffset = this.CurrentWeapon.RotationExitOffset;
				this.CurrentWeapon.PositionOffset = this.CurrentWeapon.PositionExitOffset;
				this.CurrentWeapon.SnapSprings();
				this.CurrentWeapon.SnapPivot();
				this.CurrentWeapon.SnapZoom();
				this.CurrentWeapon.Refresh();
			}
			
			// raise weapon
			m_ShowWeaponTimer = vp_Timer.In(0.15f, delegate()
			{
				if(this.CurrentWeapon != null)
				{
					this.CurrentWeapon.PositionOffset = this.CurrentWeapon.DefaultPosition;	
					this.CurrentWeapon.RotationOffset = this.CurrentWeapon.DefaultRotation;	
					this.CurrentWeapon.Refresh();
					if(this.CurrentWeapon.audio != null && this.CurrentWeapon.SoundWield != null)
					{
						this.CurrentWeapon.audio.pitch = 1;
                        if(CurrentWeapon.audio.gameObject.active)
						    this.CurrentWeapon.audio.PlayOneShot(this.CurrentWeapon.SoundWield);
					}
				}
				// call weapon switch callback
				if(callback != null)
					callback();
			});
			// Runs after the raise timer is scheduled but before it fires, so the ammo data is
			// sent while the new weapon is still lowered.
			m_player.gatherAndSendAmmoData(true);
		});
	}
	
	public void CancelWeaponSwitch()
	{
		if(m_SwitchWeaponTimer != null)
			m_SwitchWeaponTimer.Cancel();
		if(m_ShowWeaponTimer != null)
			m_ShowWeaponTimer.Cancel();
	}
	
	/// <summary>
	/// Weapon IDs start at 1 and 0 means no weapon, so valid values run from 0 to the list count
	/// inclusive.
	/// </summary>
	public void SetWeapon(int i)
	{
		if(m_Weapons.Count < 1)
		{
			Debug.LogError("Error: Tried to set weapon with an empty weapon list.");
			return;
		}
		if(i < 0 || i > m_Weapons.Count)
		{
			Debug.LogError("Error: Weapon list does not have a weapon with index: " + i);
			return;
		}
		
		// Current weapon is cleared before deactivation so the silence check below does not treat
		// the outgoing weapon as current.
		this.m_CurrentWeapon = null;
		this.m_CurrentWeaponAnimation = null;
		
		// deactivate current weapon(s) (with exception for weapons that are still playing their sounds)
		foreach(Transform child in this.transform)
		{
			if(child.gameObject != this.m_WeaponCamera)
				this.DeactivateWhenSilent(child);
		}
		
		this.m_CurrentShooter = null;
		
		this.m_CurrentWeaponID = i;
		
		// activate
		if(this.m_CurrentWeaponID > 0)
		{
			// The weapon's parent object, a child of this camera, is what gets activated, matching
			// the objects deactivated above.
			this.m_Weapons[this.m_CurrentWeaponID-1].transform.parent.gameObject.SetActiveRecursively(true);
			m_CurrentWeapon = (vp_FPSWeapon)m_Weapons[this.m_CurrentWeaponID-1].GetComponentInChildren(typeof(vp_FPSWeapon));
			m_CurrentWeaponAnimation = m_CurrentWeapon.GetComponentInChildren<Animation>();
			if(m_CurrentWeaponAnimation.GetClip("Idle") != null)
				m_CurrentWeaponAnimation.Play("Idle");
			m_CurrentShooter = (vp_FPSShooter)m_Weapons[this.m_CurrentWeaponID-1].GetComponentInChildren(typeof(vp_FPSShooter));
			if(m_CurrentWeapon != null)
			{
				if(this.CurrentShooter != null && this.CurrentShooter.MuzzleFlash != null)
					this.CurrentShooter.MuzzleFlash.SetActiveRecursively(true);
				if(m_CurrentWeapon.gameObject.renderer != null)
					m_CurrentWeapon.gameObject.renderer.enabled = true;
				this.CurrentWeapon.PositionOffset = this.CurrentWeapon.DefaultPosition;
				this.CurrentWeapon.RotationOffset = this.CurrentWeapon.DefaultRotation;
				m_CurrentWeapon.SetPivotVisible(false);
			}
		}
			
		// Refresh pushes the current spring settings to the newly chosen weapon and shooter.
		this.Refresh();
	}
	
	/// <summary>
	/// Deactivates a weapon holder only after its non-looping sounds finish; meanwhile its
	/// renderers are hidden and it is checked again every 0.1 s.
	/// </summary>
	protected void DeactivateWhenSilent(Transform t)
	{
		if(t.gameObject.active)
		{
			foreach(AudioSource source in t.GetComponentsInChildren<AudioSource>())
			{
				if(source.isPlaying && !source.loop)
				{
					// If the holder has become the current weapon again during the wait, it is
					// shown and kept active.
					if(this.CurrentWeapon != null && this.CurrentWeapon.transform.parent.gameObject == t.gameObject)
					{
						foreach(Renderer renderer in t.GetComponentsInChildren<Renderer>())
							renderer.enabled = true;
						return;
					}
					foreach(Renderer renderer in t.GetComponentsInChildren<Renderer>())
						renderer.enabled = false;
					vp_Timer.In(0.1f, delegate()
	                {
						DeactivateWhenSilent(t);  	
					});
					return;
				}
			}
		}
		// if we got this far then it's ok to deactivate, unless it holds the current weapon again
		foreach(Renderer renderer in t.GetComponentsInChildren<Renderer>())
			renderer.enabled = true;
		// Renderers are switched back on before deactivation so the holder is visible when it is
		// next activated.
		if(this.CurrentWeapon == null || this.CurrentWeapon.transform.parent.gameObject != t.gameObject)
			t.gameObject.SetActiveRecursively(false);
	}
	
	public void SetWeaponLayer(int layer)
	{
		// Does nothing when no weapon is selected or the ID is out of range.
		if(m_CurrentWeaponID < 1 || m_CurrentWeaponID > m_Weapons.Count)
			return;
		vp_Layer.Set(m_Weapons[m_CurrentWeaponID-1], layer, true);
	}



    public bool displayGUI = false;

    /// <summary>
    /// With true, look input is steered toward the target each frame; with false, steering stops
    /// and any pause is cleared.
    /// </summary>
    public void StopCamera(Transform lookInDirectionTarget, bool b)
    {
        if (b)
        {
        
            startLooking = true;
            currentLookingAtMob = lookInDirectionTarget;
        }
        else
        {
            
            startLooking = false;
            pauseUpdate = false;
            currentLookingAtMob = null;
        }
    }
    bool isDead = false;
    public void OnCharacterDies()
    {
        // Setting the flag stops look input in Update at once, before the coroutine's delayed
        // pause.
        isDead = true;
        StartCoroutine("PlayerDies");
    }

    IEnumerator PlayerDies()
    {
        // A downward kick marks the death, then after one second look input is paused, the camera
        // disabled and the cursor unlocked.
        DoStomp(1f);
        yield return new WaitForSeconds(1f);
        pauseUpdate = true;
        disable(true);
        displayGUI = false;
        Screen.lockCursor = false;
    }
}
