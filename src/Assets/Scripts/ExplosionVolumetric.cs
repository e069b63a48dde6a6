/*
 * Finds every collider on the selected layers inside a sphere and, for each one, starts a delayed
 * coroutine on this component that either swaps the object for its destroyed version or sends it
 * damage. Houses and factories also trigger shared effects, coin bonuses and kill stats through
 * globals. The layer mask falls back to the combined static mask when left empty.
 */
using UnityEngine;
using System.Collections;

//
// volumetric explosion which explodes and explodes all objects within the explosion sphere
//
[System.Serializable]
public class ExplosionVolumetric : MonoBehaviour
{
	public float explosion_radius = 1.0f;
	public float explosion_damage = 1.0f;
	
	public LayerMask layer_mask;

	public static int s_house_layer = 16;
	public static int s_autoactivate_recursive_layer = 18;
	public static int s_explosive_layer = 20;
	public static int s_burnable_layer = 21;
	public static int s_factory_layer = 23;
	
	/// <summary>
	/// Static initializers run in textual order, so the layer fields above are set before this is
	/// computed: bits 16, 20, 21 and 23 give 11599872.
	/// </summary>
	public static int s_explosion_mask = 1 << s_house_layer | 1 << s_explosive_layer | 1 << s_burnable_layer | 1 << s_factory_layer;

	public virtual void Awake()
	{
		// A zero mask selects no layers, so an unset inspector value becomes the default mask.
		if (layer_mask.value == 0)
			layer_mask.value = s_explosion_mask;
	}

	public IEnumerator DoExplosionVolumetric (Vector3 explosion_center, GameObject _direct_hit_obj)
	{
		if ( explosion_radius > 0 )
		{
			// find all objects within explosion sphere
			Collider[] colliders_in_range = Physics.OverlapSphere(explosion_center, explosion_radius, layer_mask.value);

			// Other objects wait 0.0175 s per unit of distance, capped at 0.5 s: 10 units gives
			// 0.175 s, and anything past about 28.6 units waits 0.5 s.
			foreach (Collider colliders_in_range_collider in colliders_in_range)
			{
				// direct hit?
				if( colliders_in_range_collider.gameObject==_direct_hit_obj)
				{
					StartCoroutine( DoExplosionAsync(colliders_in_range_collider.gameObject, 0.15f) );
				}
				else
				{
					// all other objects gets distance based delay before exploding
					StartCoroutine( DoExplosionAsync(colliders_in_range_collider.gameObject, 
													 Mathf.Min(0.5f, Vector3.Distance(colliders_in_range_collider.transform.position, explosion_center)*0.0175f)) );
				}
			}

			// This is longer than the 0.5 s cap, so a caller yielding on this coroutine resumes
			// only after every delayed explosion has fired.
			yield return new WaitForSeconds(0.6f);
		}
	}

	// delayed explv
	public IEnumerator DoExplosionAsync (GameObject game_obj, float expl_delay)
	{
		// some delay between explosions, delays around specified time
		if( expl_delay > 0.02f )
			yield return new WaitForSeconds( expl_delay );
	
		// detect house
		if( game_obj.layer == s_house_layer )
		{
			ObjectReference obj_ref = (ObjectReference)game_obj.GetComponent(typeof(ObjectReference));
			// Without an ObjectReference or its target, the object is left untouched and gets no
			// damage message either.
			GameObject destroyed_go = obj_ref ? obj_ref.object_reference : null;
			if( destroyed_go )
			{
				// deactivate main object
				game_obj.active = false;

				// replace with destroyed version
				destroyed_go.active = true;

				if( globals.s_explosion_house )
					globals.s_explosion_house.OnExplosion( game_obj.transform.position );

				// generate ground bonus
				globals.s_house_bonus_cnt--;
				// Shared countdown: with s_house_bonus_freq of 3, every third destroyed house
				// drops a coin, then the counter resets.
				if( globals.s_house_bonus_cnt <= 0 )
				{
					bonus.SpawnGroundBonus( eBonusType.BONUS_COIN, game_obj.transform.position );
					globals.s_house_bonus_cnt = globals.s_house_bonus_freq;
				}
				
				globals.StatsEnemyKilled( eEnemyType.ET_BUILDING );
			}
		}
		else
		// detect drakon factory
		if( game_obj.layer == s_factory_layer )
		{
			ObjectReference obj_ref = (ObjectReference)game_obj.GetComponent(typeof(ObjectReference));
			GameObject destroyed_go = obj_ref ? obj_ref.object_reference : null;
			if( destroyed_go )
			{
				// deactivate main object
				game_obj.active = false;

				// replace with destroyed version
				destroyed_go.active = true;

				if( globals.s_explosion_factory )
					globals.s_explosion_factory.OnExplosion( game_obj.transform.position );
			
				// Unlike houses, every destroyed factory drops a coin.
				bonus.SpawnGroundBonus( eBonusType.BONUS_COIN, game_obj.transform.position );
				globals.StatsEnemyKilled( eEnemyType.ET_BUILDING );
			}
		}
		else
		// detect burnable objects
		if( game_obj.layer == s_burnable_layer )
		{
			ObjectReference obj_ref = (ObjectReference)game_obj.GetComponent(typeof(ObjectReference));
			GameObject destroyed_go = obj_ref ? obj_ref.object_reference : null;
			if( destroyed_go )
			{
				// deactivate main object
				game_obj.active = false;

				// replace with destroyed version
				destroyed_go.active = true;

				// Sent without DontRequireReceiver, so the destroyed version is expected to handle
				// it.
				destroyed_go.SendMessage( "OnDestroyMy" );
			}
		}
		else
			
		{
			// Any other layer, such as explosive, just receives the damage amount; a missing
			// handler is ignored.
			game_obj.SendMessage( "OnDamage", explosion_damage, SendMessageOptions.DontRequireReceiver );
		}
	}
}
