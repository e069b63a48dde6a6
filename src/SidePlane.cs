// SidePlane: a wing-man plane that flies beside the player.
using UnityEngine;

// It glides after the place beside the player that player_controller hands it each frame, keeps its shadow on the
// ground below, and fires the gun of the side planes' upgrade level (player_controller.weapon_upgrade_side_planes).
[System.Serializable]
public class SidePlane : MonoBehaviour
{
	public Transform shadow;
	public weapons[] weapons_list;
	public explosion explosion_destroyed;
	public float follow_speed = 5.0f;
	public float shadow_y = -40.0f;

	public virtual void UpdateInternal(Vector3 _pos)
	{
		transform.position = Vector3.Lerp(transform.position, _pos, Mathf.Min(1.0f, follow_speed * Time.deltaTime));
		transform.rotation = player_controller.s_player_transform.rotation;

		if (shadow && shadow.gameObject.active)
			shadow.position = new Vector3(transform.position.x, shadow_y, transform.position.z);
	}

	// comes in at the player's side with the gun of its level
	public virtual void OnActivate()
	{
		transform.position = player_controller.s_player_pos;

		int level = Mathf.Clamp(player_controller.s_instance.weapon_upgrade_side_planes, 0, weapons_list.Length - 1);
		for (int i = 0; i < weapons_list.Length; i++)
			weapons_list[i].EnableShooting(i == level);
	}

	// shot down with the player's last side-plane level
	public virtual void OnDamage(float _damage)
	{
		if (explosion_destroyed)
			explosion_destroyed.OnExplosion(transform.position);
	}
}
