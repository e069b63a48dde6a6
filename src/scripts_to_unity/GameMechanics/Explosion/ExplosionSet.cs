/*
 * Plays one of three explosions at sender_obj's position, picked by what was hit.
 */
using System;
using UnityEngine;
[Serializable]
public class ExplosionSet : MonoBehaviour
{
	public explosion explosion_air;
	public explosion explosion_ground;
	public explosion explosion_water;

	public virtual void PlayExplosion(GameObject sender_obj, Collider other)
	{
		// No collider means air, a collider on layer 4 (Unity's built-in Water layer) means water,
		// and anything else means ground. An unassigned choice falls through to the next one: no
		// collider and no air explosion plays ground.
		if (!other && this.explosion_air)
			this.explosion_air.OnExplosion(sender_obj.transform.position);
		else if (this.explosion_water && other && (other).gameObject.layer == 4)
			this.explosion_water.OnExplosion(sender_obj.transform.position);
		else if (this.explosion_ground)
			this.explosion_ground.OnExplosion(sender_obj.transform.position);
	}

	public virtual void Main()
	{
	}
}
