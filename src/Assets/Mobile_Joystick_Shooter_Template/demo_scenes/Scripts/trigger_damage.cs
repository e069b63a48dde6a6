/*
 * Damages colliders that enter the trigger on allowed layers, optionally spawning an emitting
 * particle effect and an explosion at their position.
 */
using UnityEngine;

[System.Serializable]
public class trigger_damage : MonoBehaviour
{
    public GameObject particle_explosion;
    public explosion explosion_hit;
    public float damage;
    public LayerMask layer_mask;

    public trigger_damage ()  {
        layer_mask = -1;
    }


    //*********************************************************************
    //*				OnTriggerEnter()
    //*********************************************************************
    public virtual void  OnTriggerEnter (Collider other)
    {
    	// Masks the layer to 0..31 before shifting; the default mask of -1 has every bit set, so
    	// all layers pass.
    	if ((1 << (other.gameObject.layer & 31) & layer_mask.value) == 0)	return;
    
  		if (particle_explosion != null)	{
    		Vector3 pos = other.transform.position;
    		GameObject _go = (GameObject)Instantiate(particle_explosion, pos, Quaternion.identity);
    		_go.particleEmitter.emit = true;
    	}
    	
    	if (explosion_hit != null)	
    		explosion_hit.OnExplosion(other.transform.position);

    	// The weapon type is set only around the synchronous OnDamage call, so receivers can read
    	// it, and is then cleared.
    	globals.s_weapon_type = eStatsWeaponType.SWT_SPHERE;
        other.SendMessage("OnDamage", damage, SendMessageOptions.DontRequireReceiver);
		globals.s_weapon_type = eStatsWeaponType.SWT_NONE;
    }

    public virtual void Main ()
    {
    }
}
