// PlayerPlaneModel: one selectable model of the player's plane, with its own special weapon, shadow and hit material.
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerPlaneModel : MonoBehaviour
{
	public PlayerSpecialWeapon player_special_weapon;
	public Transform shadow;
	public Renderer plane_renderer;
	public Material material_hit;
	public Texture selection_texture;

	Vector3 m_rest_local_pos;
	bool m_rest_known = false;

	// back to its place under the player, level
	public virtual void InitPlaneModel()
	{
		if (!m_rest_known)
		{
			m_rest_local_pos = transform.localPosition;
			m_rest_known = true;
		}

		transform.localPosition = m_rest_local_pos;
		transform.localRotation = Quaternion.identity;
	}

	// while the player's lerp runs (player_controller.s_lerp_timer), the model glides from where it was back to its place
	public virtual IEnumerator StartPositionLerp()
	{
		InitPlaneModel();

		Vector3 start_pos = transform.position;

		while (player_controller.s_lerp_timer > 0 && player_controller.s_lerp_len > 0)
		{
			float smooth_lerp = Mathf.SmoothStep(0, 1, player_controller.s_lerp_timer / player_controller.s_lerp_len);

			transform.position = Vector3.Lerp(transform.parent.TransformPoint(m_rest_local_pos), start_pos, smooth_lerp);

			yield return null;
		}

		transform.localPosition = m_rest_local_pos;
	}
}
