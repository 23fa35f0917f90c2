using UnityEngine;

/// <summary>
/// The game's own UFPS player: holds the weapons of its vp_FPSCamera, counts shots, takes loot
/// weapons and tells the HUD about ammo and weapon changes.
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
	public bool usedSecondCharger;

	protected vp_FPSCamera m_Camera;
	private bool m_LockCursor;
	private bool isReloading;
	private bool isDead;

	void Awake()
	{
		m_Camera = GetComponentInChildren<vp_FPSCamera>();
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
	/// Switches to the next weapon, back to the first after the last, and counts the change.
	/// </summary>
	public void CycleWeapon()
	{
		if (isDead || m_Camera == null || m_Camera.Weapons.Count == 0)
			return;
		m_Camera.SwitchWeapon(CurrentWeaponID % m_Camera.Weapons.Count + 1);
		PlayerStatusManager statusManager = GetComponent<PlayerStatusManager>();
		if (statusManager != null)
			statusManager.setWeaponChange(true);
	}

	/// <summary>
	/// Takes up the weapon a crate gave; false when the player has no weapon with that id.
	/// </summary>
	public bool SetWeapon(LootableWeaponProps prop)
	{
		if (m_Camera == null || prop.weaponId < 1 || prop.weaponId > m_Camera.Weapons.Count)
			return false;
		if (prop.weaponId != CurrentWeaponID)
			m_Camera.SwitchWeapon(prop.weaponId);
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
	/// Sends the ammo of the weapon in hand to the HUD, and its id too when the weapon changed.
	/// </summary>
	public void gatherAndSendAmmoData(bool weaponChanged)
	{
		if (weaponChanged && changeWeaponEvent != null && CurrentWeaponID > 0)
			changeWeaponEvent(CurrentWeaponID);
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

	public void OnCharacterDies()
	{
		isDead = true;
		isReloading = false;
	}
}
