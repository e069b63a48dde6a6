/*
 * Holds a plane's six cannon mount transforms and fits them to a weapons component built from a
 * weapon set. SetWeaponSet must run before PrefabInit, which otherwise returns without effect.
 * PrefabInit stores the parent and passes this object to the set's InitWeapons. InitCannons moves
 * a weapons object under that stored parent and swaps each cannon entry whose object name matches
 * a mount name for the matching transform.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class WeaponsDef : MonoBehaviour {
  public Transform cannon_mid;
  public Transform cannon_left;
  public Transform cannon_right;
  public Transform cannon_back_mid;
  public Transform cannon_back_left;
  public Transform cannon_back_right;
  public eWeaponSetType weapon_set_type = eWeaponSetType.WST_DEFAULT;

  private WeaponSet m_weapon_set;
  private Transform m_parent_object;

  public virtual void PrefabInit(Transform _parent_object) {
    if ( !m_weapon_set ) return;
    m_parent_object = _parent_object;
    m_weapon_set.InitWeapons(this);
  }

  public virtual void InitCannons(weapons _weapons) {
    if ( !_weapons ) return;
    _weapons.transform.parent = m_parent_object;
    for (int i = 0; i < Extensions.get_length(_weapons.cannon_list); i = i + 1) {
      string l_cannon_name = _weapons.cannon_list[i].gameObject.name;
      // An entry whose name matches none of the six names keeps its original transform.
      if (l_cannon_name == "mid") _weapons.cannon_list[i] = cannon_mid;
      else if (l_cannon_name == "left") _weapons.cannon_list[i] = cannon_left;
      else if (l_cannon_name == "right") _weapons.cannon_list[i] = cannon_right;
      else if (l_cannon_name == "back_mid") _weapons.cannon_list[i] = cannon_back_mid;
      else if (l_cannon_name == "back_left") _weapons.cannon_list[i] = cannon_back_left;
      else if (l_cannon_name == "back_right") _weapons.cannon_list[i] = cannon_back_right;
    }
  }

  public virtual void SetWeaponSet(WeaponSet _weapon_set) { m_weapon_set = _weapon_set; }
}
