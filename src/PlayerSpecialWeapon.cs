// PlayerSpecialWeapon: one special weapon of the player's plane (timewarp, rockets, lightning, shield) with its HUD button.
using UnityEngine;

// upgrade counts the charges left: -1 while the weapon is not owned (the shop sells it), 0 when it is empty. A touch
// on its icon, or its input button, spends a charge and runs the weapon for active_time seconds of play: time slows
// to time_scale, fire_weapons fire, effect_object shows (the shield, a flamethrower), and with replace_cannon the
// main gun stops meanwhile, and kills count under stats_weapon_type. While it runs its bit (1 << weapon_type) is set
// in s_special_weapons_flags.
[System.Serializable]
public class PlayerSpecialWeapon : MonoBehaviour
{
	public const int SW_FLAG_TIMEWARP = 1 << (int)eSpecialWeaponType.SW_TIMEWARP;
	public const int SW_FLAG_SHIELD = 1 << (int)eSpecialWeaponType.SW_SHIELD;

	public static int s_special_weapons_flags;
	static int s_cannon_replacing_flags;

	public eSpecialWeaponType weapon_type;
	public eSpecialWeaponType weapon_slot;
	public string input_name = string.Empty;
	public string game_state_name = string.Empty;
	public int upgrade = -1;

	public float active_time = 5.0f;
	public float time_scale = 1.0f;
	public weapons[] fire_weapons;
	public GameObject effect_object;
	public GameObject[] side_plane_effects;
	public bool replace_cannon = false;
	public eStatsWeaponType stats_weapon_type = eStatsWeaponType.SWT_NONE;

	public GUIQuadObj gui_quad_icon;
	public GUIQuadObj gui_quad_counter;
	public GUIQuadObj gui_quad_active_icon;
	public GUIQuadObj gui_quad_xperia_icon;

	float m_active_timer = 0;

	int Flag()
	{
		return 1 << (int) weapon_type;
	}

	public static bool IsCannonEnabled()
	{
		return (s_special_weapons_flags & s_cannon_replacing_flags) == 0;
	}

	// stops what is running
	public virtual void InitWeapon()
	{
		if (IsWeaponActive())
			Deactivate();
		if (effect_object)
			effect_object.SetActiveRecursively(false);
		ShowSidePlaneEffects(false);
	}

	public virtual bool IsWeaponActive()
	{
		return (s_special_weapons_flags & Flag()) != 0;
	}

	public virtual bool IsActivable()
	{
		return upgrade > 0 && !IsWeaponActive() && gameObject.active;
	}

	public virtual void ActivateWeapon()
	{
		if (!IsActivable())
			return;

		--upgrade;
		m_active_timer = active_time;
		s_special_weapons_flags |= Flag();
		if (replace_cannon)
			s_cannon_replacing_flags |= Flag();

		if (time_scale != 1.0f)
			Time.timeScale = time_scale;
		if (stats_weapon_type != eStatsWeaponType.SWT_NONE)
			globals.s_weapon_type = stats_weapon_type;
		foreach (weapons w in fire_weapons)
			w.EnableShooting(true);
		if (effect_object)
			effect_object.SetActiveRecursively(true);
		if (player_controller.s_instance.weapon_upgrade_side_planes != -1)
			ShowSidePlaneEffects(true);

		Changed();
	}

	void Deactivate()
	{
		s_special_weapons_flags &= ~Flag();
		s_cannon_replacing_flags &= ~Flag();

		if (time_scale != 1.0f && !player_controller.s_paused)
			Time.timeScale = 1.0f;
		if (globals.s_weapon_type == stats_weapon_type)
			globals.s_weapon_type = eStatsWeaponType.SWT_NONE;
		foreach (weapons w in fire_weapons)
			w.EnableShooting(false);
		if (effect_object)
			effect_object.SetActiveRecursively(false);
		ShowSidePlaneEffects(false);

		Changed();
	}

	// the HUD and the main gun follow the weapon's state
	void Changed()
	{
		if (replace_cannon)
			player_controller.s_instance.OnWeaponUpgrade();
		player_controller.s_instance.UpdateSpecialWeaponTextures();
	}

	public virtual void Update()
	{
		if (!IsWeaponActive() || Time.timeScale == 0)
			return;

		m_active_timer -= Time.deltaTime / Time.timeScale;
		if (m_active_timer <= 0)
			Deactivate();
	}

	// a bonus brings one more charge, up to the most the weapon holds
	public virtual bool CanUpgrade()
	{
		return upgrade >= 0 && upgrade < player_controller.s_max_sw_upgrade;
	}

	public virtual void UpgradeWeapon()
	{
		if (!CanUpgrade())
			return;

		++upgrade;
		player_controller.s_instance.UpdateSpecialWeaponTextures();
	}

	void ShowSidePlaneEffects(bool _show)
	{
		foreach (GameObject effect in side_plane_effects)
			effect.SetActiveRecursively(_show);
	}

	// the side planes came while the weapon runs: they get its effect too
	public virtual void SidePlanesActivated()
	{
		ShowSidePlaneEffects(true);
	}

	public virtual void SidePlanesDestroyed()
	{
		ShowSidePlaneEffects(false);
	}

	public virtual void HideGui()
	{
		foreach (GUIQuadObj quad in new GUIQuadObj[] { gui_quad_icon, gui_quad_counter, gui_quad_active_icon, gui_quad_xperia_icon })
			if (quad)
				quad.Visible = false;
	}

	// the icon of an owned weapon, dimmed when it cannot be fired, its charges on the counter
	public virtual void UpdateGui()
	{
		bool owned = upgrade >= 0;

		gui_quad_icon.Visible = owned;
		gui_quad_icon.Alpha = IsActivable() ? 1.0f : 0.3f;
		gui_quad_counter.Visible = owned;
		gui_quad_counter.UV = new Vector2(Mathf.Max(upgrade, 0) * 40, gui_quad_counter.UV.y);

		if (gui_quad_active_icon)
			gui_quad_active_icon.Visible = owned && IsWeaponActive();
		if (gui_quad_xperia_icon)
			gui_quad_xperia_icon.Visible = owned && globals.s_sony_xperia;
	}
}
