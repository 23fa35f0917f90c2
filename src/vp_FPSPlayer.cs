using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The game's own UFPS player: fires, reloads and switches the weapons of its vp_FPSCamera, counts
/// shots, takes loot weapons and tells the HUD about ammo and weapon changes.
/// </summary>
public class vp_FPSPlayer : MonoBehaviour
{
	public delegate void NewAmmoStatusInfoEventHandler(StatusInfo info);
	public event NewAmmoStatusInfoEventHandler newAmmoStatusInfo;

	public delegate void ChangeWeaponEventHandler(int newWeaponId);
	public event ChangeWeaponEventHandler changeWeaponEvent;

	/// <summary>
	/// Shots fired this round; RoundManager divides the hits by it for accuracy.
	/// </summary>
	public int nbShotGiven;
	public bool wonRound;
	/// <summary>
	/// Set once the player has reloaded by hand this round.
	/// </summary>
	public bool usedSecondCharger;

	/// <summary>
	/// The type of each of the camera's weapons, by id from 1, NONE for the starting pistol. At the
	/// start the player owns the pistol and the light and heavy weapons equipped in the inventory;
	/// the others once a crate gives them.
	/// </summary>
	public WeaponType[] weaponTypes = new WeaponType[0];
	/// <summary>
	/// Seconds a reload lasts when the weapon has no "Reload" clip.
	/// </summary>
	public float reloadDuration = 1.2f;
	public string fireButtonName = "Fire";
	public string reloadButtonName = "Reload";
	/// <summary>
	/// Id of the camera's grenade launcher (0 for none): its shots burst, hurting every mob within
	/// grenadeRadius of the point hit.
	/// </summary>
	public int grenadeWeaponId;
	public float grenadeRadius = 3f;

	protected vp_FPSCamera m_Camera;
	private bool m_LockCursor;
	private bool isReloading;
	private bool isDead;
	private bool weaponAnnounced;
	private List<int> ownedWeapons = new List<int>();

	void Awake()
	{
		m_Camera = GetComponentInChildren<vp_FPSCamera>();
	}

	void OnEnable()
	{
		EasyButton.On_ButtonDown += OnButtonDown;
	}

	void OnDisable()
	{
		EasyButton.On_ButtonDown -= OnButtonDown;
	}

	void Start()
	{
		LockCursor = true;
		DataManager data = DataManager.GetInstance();
		for (int id = 1; id <= weaponTypes.Length; id++)
		{
			WeaponType type = weaponTypes[id - 1];
			if (type == WeaponType.NONE || type == data.getCurrentLightWeaponType() || type == data.getCurrentHeavyWeaponType())
				ownedWeapons.Add(id);
		}
	}

	void Update()
	{
		// The camera picks its first weapon in its own Start; the HUD learns it on the next frame.
		if (!weaponAnnounced && CurrentShooter != null)
		{
			weaponAnnounced = true;
			gatherAndSendAmmoData(true);
		}
	}

	public bool LockCursor
	{
		get { return m_LockCursor; }
		set
		{
			m_LockCursor = value;
			Screen.lockCursor = value;
		}
	}

	public vp_FPSShooter CurrentShooter
	{
		get { return m_Camera != null ? m_Camera.CurrentShooter : null; }
	}

	/// <summary>
	/// 1-based id of the weapon in hand, 0 for none.
	/// </summary>
	public int CurrentWeaponID
	{
		get { return m_Camera != null ? m_Camera.CurrentWeaponID : 0; }
	}

	public bool IsReloading()
	{
		return isReloading;
	}

	/// <summary>
	/// The fire button shoots the weapon in hand: a ray from the camera, the object hit is sent
	/// Damage. The reload touch button reloads, as the HUD's reload button does.
	/// </summary>
	void OnButtonDown(string buttonName)
	{
		if (buttonName == fireButtonName)
			Fire();
		else if (buttonName == reloadButtonName)
			reloadByButton();
	}

	private bool Fire()
	{
		if (isDead || wonRound || isReloading || CurrentShooter == null || !m_Camera.enabled)
			return false;
		if (!CurrentShooter.Fire())
			return false;
		nbShotGiven++;
		if (CurrentWeaponID == grenadeWeaponId)
			Burst();
		PlayWeaponClip("Fire");
		gatherAndSendAmmoData(false);
		return true;
	}

	private void Burst()
	{
		RaycastHit hit;
		Transform aim = m_Camera.transform;
		if (!Physics.Raycast(aim.position, aim.forward, out hit, CurrentShooter.ProjectileRange, ~((1 << 29) | (1 << 30) | (1 << 31))))
			return;
		foreach (AI ai in FindObjectsOfType(typeof(AI)) as AI[])
		{
			if (Vector3.Distance(ai.transform.position, hit.point) <= grenadeRadius)
				ai.DamageFromGrenade(CurrentShooter.ProjectileDamage);
		}
	}

	/// <summary>
	/// Sent by the HUD's reload button: the magazine is refilled when the reload is over, and the
	/// player is crouched (safe from thrown objects) meanwhile.
	/// </summary>
	void reloadByButton()
	{
		if (isDead || wonRound || isReloading || CurrentShooter == null || CurrentShooter.AmmoCount >= CurrentShooter.AmmoMaxCount)
			return;
		StartCoroutine("Reloading");
	}

	IEnumerator Reloading()
	{
		isReloading = true;
		AnimationClip clip = PlayWeaponClip("Reload");
		yield return new WaitForSeconds(clip != null ? clip.length : reloadDuration);
		isReloading = false;
		usedSecondCharger = true;
		Reload(true, CurrentShooter.AmmoMaxCount);
	}

	/// <summary>
	/// Switches to the next weapon the player owns, back to the first after the last, and counts
	/// the change.
	/// </summary>
	public void CycleWeapon()
	{
		if (isDead || isReloading || m_Camera == null || ownedWeapons.Count < 2)
			return;
		int index = ownedWeapons.IndexOf(CurrentWeaponID);
		m_Camera.SwitchWeapon(ownedWeapons[(index + 1) % ownedWeapons.Count]);
		PlayerStatusManager statusManager = GetComponent<PlayerStatusManager>();
		if (statusManager != null)
			statusManager.setWeaponChange(true);
	}

	/// <summary>
	/// Takes up the weapon a crate gave, which the player owns from now on; false when the camera
	/// has no weapon with that id.
	/// </summary>
	public bool SetWeapon(LootableWeaponProps prop)
	{
		if (isDead || m_Camera == null || prop.weaponId < 1 || prop.weaponId > m_Camera.Weapons.Count)
			return false;
		if (!ownedWeapons.Contains(prop.weaponId))
		{
			ownedWeapons.Add(prop.weaponId);
			ownedWeapons.Sort();
		}
		vp_FPSShooter shooter = m_Camera.Weapons[prop.weaponId - 1].GetComponent<vp_FPSShooter>();
		if (shooter != null && prop.fireRate > 0)
			shooter.ProjectileFiringRate = prop.fireRate;
		if (prop.weaponId != CurrentWeaponID)
		{
			StopCoroutine("Reloading");
			isReloading = false;
			m_Camera.SwitchWeapon(prop.weaponId);
		}
		return true;
	}

	/// <summary>
	/// Gives the weapon in hand its ammo and magazine size.
	/// </summary>
	public void setNewAmmo(bool newWeapon, int ammoCount, int ammoMaxCount)
	{
		if (CurrentShooter == null)
			return;
		CurrentShooter.AmmoMaxCount = ammoMaxCount;
		CurrentShooter.AmmoCount = ammoCount;
		gatherAndSendAmmoData(false);
	}

	public void Reload(int ammoCount)
	{
		Reload(true, ammoCount);
	}

	/// <summary>
	/// Refills the weapon in hand with up to ammoCount rounds, no more than it holds.
	/// </summary>
	public void Reload(bool byButton, int ammoCount)
	{
		if (isDead || CurrentShooter == null)
			return;
		CurrentShooter.AmmoCount = Mathf.Min(ammoCount, CurrentShooter.AmmoMaxCount);
		gatherAndSendAmmoData(false);
	}

	/// <summary>
	/// Sends the ammo of the weapon in hand to the HUD, and its id too when the weapon changed (the
	/// crosshair takes the weapon's look).
	/// </summary>
	public void gatherAndSendAmmoData(bool weaponChanged)
	{
		if (weaponChanged && CurrentWeaponID > 0)
		{
			SendMessage("changeCrosshair", CurrentWeaponID, SendMessageOptions.DontRequireReceiver);
			if (changeWeaponEvent != null)
				changeWeaponEvent(CurrentWeaponID);
		}
		if (newAmmoStatusInfo == null)
			return;
		StatusInfo info = new StatusInfo();
		if (CurrentShooter != null)
		{
			info.currentAmmo = CurrentShooter.AmmoCount;
			info.maxCurrentAmmo = CurrentShooter.AmmoMaxCount;
		}
		newAmmoStatusInfo(info);
	}

	/// <summary>
	/// Sent when a zombie grabs the player: a reload under way is lost and the weapon is lowered.
	/// </summary>
	void SetGrabbedAnim()
	{
		StopCoroutine("Reloading");
		isReloading = false;
		PlayWeaponClip("Grabbed");
	}

	public void OnCharacterDies()
	{
		isDead = true;
		StopCoroutine("Reloading");
		isReloading = false;
	}

	/// <summary>
	/// Plays the clip of that name on the weapon in hand; null when the weapon has none.
	/// </summary>
	private AnimationClip PlayWeaponClip(string clipName)
	{
		Animation anim = m_Camera != null ? m_Camera.CurrentWeaponAnimation : null;
		if (anim == null || anim.GetClip(clipName) == null)
			return null;
		anim.Play(clipName);
		return anim.GetClip(clipName);
	}
}
