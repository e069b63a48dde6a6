/*
 * Keeps two inspector-assigned weapon sets and returns one by enum through a static accessor.
 * InitWeaponSetList fills the lookup array and registers the instance. When none is registered,
 * GetWeaponSet finds the "1_weapons" object and initializes its component first. OnLevelWasLoaded
 * rebuilds the array after each level load.
 */
using UnityEngine;

[System.Serializable]
public class WeaponSetList : MonoBehaviour {
  public WeaponSet weapon_set_default;
  public WeaponSet weapon_set_big_plane;

  WeaponSet[] m_weapon_set_list;
  public static WeaponSetList s_instance;

  public virtual void OnLevelWasLoaded(int level) {
    s_instance = null;
    InitWeaponSetList();
  }

  public virtual void InitWeaponSetList() {
    s_instance = this;
    m_weapon_set_list = new WeaponSet[2];
    m_weapon_set_list[0] = weapon_set_default;
    m_weapon_set_list[1] = weapon_set_big_plane;
  }

  public static WeaponSet GetWeaponSet(eWeaponSetType _weapon_set_type) {
    if ( !s_instance ) {
      GameObject l_weapons_list_object = GameObject.Find("1_weapons");
      if (l_weapons_list_object) {
        s_instance = (WeaponSetList)l_weapons_list_object.GetComponent("WeaponSetList");
        s_instance.InitWeaponSetList();
      }
      else {
        MonoBehaviour.print("FATAL ERROR, missing object 1_weapons");
        return null;
      }
    }
    // The enum's integer value is the array index: 0 gives weapon_set_default and 1 gives
    // weapon_set_big_plane.
    return s_instance.m_weapon_set_list[(int)_weapon_set_type];
  }
}
