using UnityEngine;

[System.Serializable]
public class ShopData
{
	public	string			button_name;
	public	string			item_name;
	public	string			description; // text what will be displayed when you highlight item
	public	int				weapon_slot;
	public	int				weapon_update;
	public	int				max_update;
	public	Texture			item_texture; // 256x512 texture what will be displated on backpack when this weapon selected
	public	Texture			item_icon;
	public	int				price;
	public	bool			locked;				// this item is locked
	public	bool			locked_new;			// this is first time this item was unlocked
	public	string			locked_button_name; // name that will be displayed on button that unlocks this weapon
	public	string			locked_description; // description on how to unlock
	public	eEnemyType		locked_condition_enemy = eEnemyType.ET_NONE;
	public	int				locked_condition_cnt;
	public	float			unlock_progress;
}
