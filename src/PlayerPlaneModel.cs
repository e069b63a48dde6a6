// PlayerPlaneModel: one selectable model of the player's plane, with its own special weapon, shadow and hit material.
using UnityEngine;
using System.Collections;

// Shell: members called by the game; the behaviour is written with the player plane work.
[System.Serializable]
public class PlayerPlaneModel : MonoBehaviour
{
	public PlayerSpecialWeapon player_special_weapon;
	public Transform shadow;
	public Renderer plane_renderer;
	public Material material_hit;
	public Texture selection_texture;

	public virtual void InitPlaneModel()
	{
	}

	public virtual IEnumerator StartPositionLerp()
	{
		yield break;
	}
}
