// SidePlane: a wing-man plane that flies beside the player.
using UnityEngine;

// Shell: members called by the game; the behaviour is written with the side planes work.
[System.Serializable]
public class SidePlane : MonoBehaviour
{
	public Transform shadow;

	public virtual void UpdateInternal(Vector3 _pos)
	{
	}

	public virtual void OnDamage(float _damage)
	{
	}

	public virtual void OnActivate()
	{
	}
}
