// PlayerSpecialWeapon: one special weapon of the player's plane (timewarp, rockets, lightning, shield) with its HUD button.
using UnityEngine;
using System.Collections;

// Shell: members called by the game; the behaviour is written with the special weapons work.
[System.Serializable]
public class PlayerSpecialWeapon : MonoBehaviour
{
	// bits of s_special_weapons_flags, one per eSpecialWeaponType value (1 << type)
	public const int SW_FLAG_TIMEWARP = 1 << (int)eSpecialWeaponType.SW_TIMEWARP;
	public const int SW_FLAG_SHIELD = 1 << (int)eSpecialWeaponType.SW_SHIELD;

	public static int s_special_weapons_flags;

	public eSpecialWeaponType weapon_type;
	public eSpecialWeaponType weapon_slot;
	public string input_name = string.Empty;
	public string game_state_name = string.Empty;
	public int upgrade;

	public GUIQuadObj gui_quad_icon;
	public GUIQuadObj gui_quad_counter;
	public GUIQuadObj gui_quad_active_icon;
	public GUIQuadObj gui_quad_xperia_icon;

	public static bool IsCannonEnabled()
	{
		return true;
	}

	public virtual void InitWeapon()
	{
	}

	public virtual bool IsActivable()
	{
		return false;
	}

	public virtual void ActivateWeapon()
	{
	}

	public virtual bool IsWeaponActive()
	{
		return false;
	}

	public virtual bool CanUpgrade()
	{
		return false;
	}

	public virtual void UpgradeWeapon()
	{
	}

	public virtual void SidePlanesActivated()
	{
	}

	public virtual void SidePlanesDestroyed()
	{
	}

	public virtual void HideGui()
	{
	}

	public virtual void UpdateGui()
	{
	}
}
