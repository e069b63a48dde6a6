/*
 * Tracks health for a scene object, reacts to damage and player-contact messages, and when the
 * object is destroyed swaps its material or mesh, fires explosions, bonuses and kill stats, then
 * hands it and chosen children to rigidbody physics. Awake caches the original materials and sets
 * difficulty-scaled health, and OnSpawn resets the same state so a pooled object can be reused.
 * Control runs OnDamage → OnDestroyMy (also broadcast to children) → MakePhysical or DoDestruct;
 * DoAlphaDecline may run first and then calls DoDestruct itself. Two flags guard the hit flash and
 * the spawn fade, and damage is ignored while the spawn fade runs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class destroyable : MonoBehaviour {
  /// <summary>
  /// Put on the renderers for 0.05 s on each accepted hit by ChangeHitMaterial.
  /// </summary>
  public Material material_hit		      ;
  public Material material_destroyed	    ;
  /// <summary>
  /// Put on the renderers once DoAlphaDecline has finished dissolving the object.
  /// </summary>
  public Material material_burned		    ;
  /// <summary>
  /// When set, PlayEnterEffect runs the fade-in with this material; without it no fade-in happens.
  /// </summary>
  public Material material_spawn		      ;
  
  public Renderer  mesh_renderer		      ;
  /// <summary>
  /// Extra renderers that copy every material change of mesh_renderer; Length is read without a
  /// null check, so this must be an assigned array (empty is fine).
  /// </summary>
  public Renderer  [] mesh_renderer_list	;	
  public Mesh	     mesh_destroyed	        ;
  public Renderer  shadow_renderer	      ;
  
  /// <summary>
  /// Base value only; the working health is health * globals.s_diff_enemy_health_ratio, e.g. 100 *
  /// 1.5 = 150.
  /// </summary>
  public float   health			              = 100				;
  public bool    is_destroyable		        = true			;
  public bool    is_vulnerable		          = true			;
  public bool    is_plane			            = false			;
  public bool    plane_always_fall	        = false			;
  
  public bool  physical_self			        = false			;
  public bool  physical_childs			      = false			;
  public bool  physic_use_speed    	      = false			;
  public bool  physic_forward_3ds	        = false			;
  public float physic_fall_force   	      = 0				  ;
  public float physic_torque_min   	      = 0				  ;
  public float physic_torque_max   	      = 0				  ;
  public float physic_explosion_force 	    = 0				  ;
  public float physic_explosion_upwards 	  = 0				  ;
  public float physic_mass               	= 1				  ;
  public bool	physic_detach_joint       	= false			;
  
  /// <summary>
  /// The player takes half of this on contact, e.g. 20 gives 10 damage.
  /// </summary>
  public float take_player_health       	= 0				;
  /// <summary>
  /// Damage this object deals to itself when the player touches it, sent through OnDamage so the
  /// usual guards apply.
  /// </summary>
  public float collision_take_health     	= 0				;
  
  public bool  explode_on_player_pos       	= false			;
  public explosion explosion		            				;
  public explosion explosion_damage		            		;
  /// <summary>
  /// When not NONE, Awake replaces explosion with the ground explosion of this set;
  /// explosion_damage_type does the same for explosion_damage.
  /// </summary>
  public eExplosionSetType explosion_type	= eExplosionSetType.EXPLOSION_SET_NONE  	;
  public eExplosionSetType explosion_damage_type	= eExplosionSetType.EXPLOSION_SET_NONE	;
  public explosion explosion_spawn			                                        		;
  
  /// <summary>
  /// Seconds the destroyed object takes to dissolve; zero skips the dissolve, and a nonzero value
  /// delays deactivation until the dissolve ends.
  /// </summary>
  public float alpha_decline_time        	= 0				          ;
  
  public bool alpha_decline_tree        	= false				        ;
  public bool alpha_decline_tent        	= false				        ;
  
  public eBonusType bonus_type			        = eBonusType.BONUS_NONE	;
  public bool on_spawned_destroyed	      = false			          ;
  public bool deactivate_on_destroy		    = false			          ;
  public bool deactivate_on_destroy_recursive = false			    ;
  
  /// <summary>
  /// Every accepted hit is forwarded to these objects at its full, unscaled amount.
  /// </summary>
  public GameObject[] reflect_damage_list				;
  public GameObject[] on_path_destroy					  ;
  /// <summary>
  /// Made physical after this object and its direct children, one per frame.
  /// </summary>
  public GameObject[] physical_child_list				;
  public bool physical_childs_detach = false			;
  
  public eEnemyType enemy_type = eEnemyType.ET_NONE		;
  public destroyed_counter2 notify_destroyed_counter	;
  
  /// <summary>
  /// Seconds after Start or OnSpawn during which the object cannot be destroyed.
  /// </summary>
  public float undestroyable_time = 0;
  public static Color s_color_destroyed = new Color ( 32.0f/255.0f,32.0f/255.0f,32.0f/255.0f, 1); 
  
  /// <summary>
  /// Original material cached in Awake; SetDefaultMaterial restores it after hit flashes and fades.
  /// </summary>
  private Material m_shared_material ;
  private bool m_destroyed = false ;
  private Transform m_transform ;
  private SplineControllerEx m_spline_controller_ex ;
  
  private ai_controller_spline m_ai_controller_spline ;
  
  private bool m_is_physical = false ;
  private attack_spline m_spawner ;
  private bool m_vulnerable = true;
  private bool m_destroyable = true;
  
  private float m_health = 0;
    
  private bool m_inside_material_change = false;
  private bool m_inside_spawn_material_change = false;
  
  /// <summary>
  /// How far ahead of the camera's z the object may be and still be destroyed by damage; set in
  /// Awake from orientation and is_plane.
  /// </summary>
  private float m_destroy_dist = 300.0f;
  
  /// <summary>
  /// Keeps SetUndestroyableTime from running twice at once.
  /// </summary>
  private bool m_inside_undestroyable_coroutine = false;
  
  private Material m_shared_shadow_material;
  /// <summary>
  /// Per-renderer instance made by mesh_renderer.material during the dissolve, kept so
  /// SetDefaultMaterial can Destroy it.
  /// </summary>
  private Material m_alpha_material;

  // Use this for initialization
  public virtual void Awake () {
    // Cached before any hit or fade changes sharedMaterial, so the value is the prefab's own
    // material.
    if(mesh_renderer)
      m_shared_material = mesh_renderer.sharedMaterial ;
      
    if(shadow_renderer)  
      m_shared_shadow_material = shadow_renderer.sharedMaterial ;
    
    m_destroyed = false ;
    m_transform = transform ;
    m_spline_controller_ex = (SplineControllerEx)GetComponent(typeof(SplineControllerEx));
    
    m_ai_controller_spline = (ai_controller_spline)GetComponent(typeof(ai_controller_spline)) ;
    
    
    m_is_physical = false ;
    
    // Health is scaled by difficulty here and again in OnSpawn, SetHealth and SetHealthMultiplyer.
    m_health = health * globals.s_diff_enemy_health_ratio;
    m_vulnerable  = is_vulnerable;
    m_destroyable = is_destroyable;
    
    // Landscape gives 189 for planes and 339 otherwise; portrait gives 150 and 300.
    if(PlatformUtils.IsLandscape())m_destroy_dist = is_plane?189.0f:339.0f;
    else m_destroy_dist = is_plane?150.0f:300.0f;
      
    if(!explosion)
      explosion = (explosion)GetComponent("explosion");

    // A chosen set overrides both the inspector explosion and any explosion component found above.
    if(explosion_type != eExplosionSetType.EXPLOSION_SET_NONE)      
      explosion = ExplosionSetList.GetExplosionSet(explosion_type).explosion_ground;
      
    if(explosion_damage_type != eExplosionSetType.EXPLOSION_SET_NONE)      
      explosion_damage	= ExplosionSetList.GetExplosionSet(explosion_damage_type).explosion_ground;
      
  }
  
  public virtual void Start () {
    // Only a nonzero time starts the invulnerable-to-destruction period.
    if(undestroyable_time != 0)StartCoroutine(SetUndestroyableTime(undestroyable_time)) ;
  }
    
  public virtual void  OnDamage ( float damage ) {
    // Hits are ignored after destruction, while invulnerable and during the spawn fade-in.
    if(m_destroyed || !m_vulnerable || m_inside_spawn_material_change) return ;
    
    // Health may drop below zero; if the object is undestroyable or too far ahead, it stays alive
    // and the next accepted hit, any size, destroys it once the conditions allow.
    m_health -= damage ;
    
    if(m_health <= 0 && m_destroyable) {
      // Example: camera z 0, distance 300, object at z 350 → not destroyed yet; at z 250 it is.
      if(camera_movement.s_camera_pos.z + m_destroy_dist > m_transform.position.z) {
        m_health = 0 ;
        OnDestroyMy();
		    // The broadcast reaches this component again, but m_destroyed is already true so that
		    // call returns at once; child components get their own OnDestroyMy.
		    BroadcastMessage("OnDestroyMy", null, SendMessageOptions.DontRequireReceiver);
      }
    }
    
    if(m_destroyed == false) {
      if(explosion_damage) {
        // An inactive explosion is treated as a template: a copy is made and stored back, so later
        // hits reuse the copy.
        if(!explosion_damage.gameObject.active)explosion_damage = (explosion)Instantiate(explosion_damage, (explode_on_player_pos==false)?m_transform.position:player_controller.s_player_pos, Quaternion.identity);

        // Skipped during the hit flash, so damage explosions fire at most once per 0.05 s flash.
        if(m_inside_material_change == false)
          explosion_damage.OnExplosion((explode_on_player_pos==false)?m_transform.position:player_controller.s_player_pos);
      }
      
      if(material_hit && mesh_renderer && m_inside_material_change == false){
        StartCoroutine(ChangeHitMaterial());
        
        // Hit sound and particle only play when graphics quality is not 0.
        if(mesh_renderer && gui_settings.s_graphic_quality != 0){
          ExplosionSetList.s_instance.PlayHitSound() ;
          ExplosionSetList.s_instance.PlayHitParticle(m_transform);
        }
      }
    }
    
    // Forwarded on every accepted hit, including the one that destroys this object.
    if(reflect_damage_list.Length !=0) {
      foreach(GameObject go in reflect_damage_list)
        go.SendMessage("OnDamage", damage, SendMessageOptions.DontRequireReceiver);
    }
  }
  
  /// <summary>
  /// Resets everything Awake set up so a pooled object starts fresh; the cached shared materials
  /// are kept.
  /// </summary>
  public virtual void  OnSpawn () {
    m_vulnerable = is_vulnerable;
    m_destroyable = is_destroyable;
    
    m_health = health * globals.s_diff_enemy_health_ratio;
    
    m_destroyed = false ;
    m_is_physical = false ;
    m_inside_material_change = false ;
    m_inside_spawn_material_change = false;
    
    SetDefaultMaterial();
    SetDefaultShadowMaterial();
    
    // If an undestroyable period is still running, this call is ignored and the old one keeps its
    // end time.
    if(undestroyable_time != 0)StartCoroutine(SetUndestroyableTime(undestroyable_time)) ;
    
    if(explosion_spawn)
      explosion_spawn.gameObject.SetActiveRecursively(false);
  }
  
  /// <summary>
  /// Only AE_ALPHA_FADE does anything: a 3 s fade-in when material_spawn is set.
  /// </summary>
  public virtual void PlayEnterEffect(eAppearEffect _enter_effect) {
    switch(_enter_effect) {
      case eAppearEffect.AE_ALPHA_FADE: {
        if(material_spawn)
          StartCoroutine(DoAlphaFadeIn(3.0f));
        return;
      }
    }  
    return;
  }
  
  public virtual void SetSpawner( attack_spline _spawner ) {
    m_spawner = _spawner ;
  }
  
  /// <summary>
  /// Callers check mesh_renderer first; the flag blocks overlapping flashes until
  /// SetDefaultMaterial clears it.
  /// </summary>
  public virtual IEnumerator ChangeHitMaterial( ) {
    m_inside_material_change = true ;
    
    mesh_renderer.sharedMaterial = material_hit ;
    
    if(mesh_renderer_list.Length !=0) {
      foreach(Renderer r in mesh_renderer_list)
        r.sharedMaterial = material_hit;
    }
    
    yield return new WaitForSeconds(0.05f);
    
    // If the object was destroyed during the flash, the destroyed material stays and the flag
    // stays set.
    if(!m_destroyed) SetDefaultMaterial();
  }
  
  public virtual void SetDefaultMaterial() {
    if(!mesh_renderer) return;
    
    // Frees the instance material left by a finished dissolve before going back to the shared one.
    if(m_alpha_material) Destroy(m_alpha_material);
    mesh_renderer.sharedMaterial = m_shared_material ;
    if(mesh_renderer_list.Length !=0) {
      foreach(Renderer r in mesh_renderer_list)
        r.sharedMaterial = m_shared_material;
    }
  
    m_inside_material_change = false ;
  }
  
  public virtual void SetDefaultShadowMaterial() {
    if(shadow_renderer)
      shadow_renderer.sharedMaterial = m_shared_shadow_material ;
  }
  
  /// <summary>
  /// Ignored after destruction and during the spawn fade-in.
  /// </summary>
  public virtual void  OnPlayerTriggerEnter () {
    if(m_destroyed || m_inside_spawn_material_change) return ;

    if(take_player_health	!= 0 )
      player_controller.s_instance.OnDamage(take_player_health * 0.5f);
      
    if(collision_take_health!= 0)
      OnDamage(collision_take_health);
		    
  }
  
  /// <summary>
  /// Passes the path-destroy message on and turns the object physical without marking it destroyed,
  /// so it keeps taking damage.
  /// </summary>
  public virtual void OnPathDestroy () {
    
    foreach(GameObject go in on_path_destroy)
      go.SendMessage("OnPathDestroy");
    
    StartCoroutine(MakePhysical());
  }
  
  public virtual IEnumerator MakePhysical () {
    // Runs once per spawn; OnSpawn clears m_is_physical, and DoDestruct relies on this guard when
    // physics already started.
    if (m_is_physical) yield break; 
    
    m_is_physical = true ;
    Rigidbody rb = null;
    
    // This local, not the field of the same name, records whether DoDestructPhysical already ran,
    // so the child step below does not run it twice.
    bool plane_always_fall = false;
    
    if(physical_self) {
      // Only every Nth plane falls. With freq 3 the counter drops each time; at 0 it resets to 3 +
      // Random.Range(-1,2), i.e. 2 to 4, and this plane falls, otherwise the whole coroutine ends
      // and nothing, children included, turns physical.
      if(is_plane) {
        if(m_ai_controller_spline && m_ai_controller_spline.fall_always) {
          globals.s_plane_fall_down_cnt = globals.s_plane_fall_down_freq ;
        } else {
          --globals.s_plane_fall_down_cnt ; 
          if(globals.s_plane_fall_down_cnt == 0) {
            if(globals.s_plane_fall_down_freq > 1)
              globals.s_plane_fall_down_cnt = globals.s_plane_fall_down_freq + Random.Range(-1,2) ;
            else
              globals.s_plane_fall_down_cnt = globals.s_plane_fall_down_freq ;
              
            if(m_ai_controller_spline)
              m_ai_controller_spline.SetDelayedDestroy();
          } else yield break;
        }
       }
      
      // Waits for the spline controller's own destruct coroutine to finish before the rigidbody
      // takes over.
      if(physic_use_speed && m_spline_controller_ex) {
        yield return m_spline_controller_ex.StartCoroutine( m_spline_controller_ex.DoDestructPhysical () );
        plane_always_fall = true ;
      }
      
      if(physical_childs_detach)transform.parent = null;
      if(physic_detach_joint) {
        Joint joint = (Joint)transform.GetComponent(typeof(Joint));
        // A break force of 0 lets the joint break as soon as any force acts on it.
        if(joint) joint.breakForce = 0 ;
      }
      
      rb = GetComponent<Rigidbody>();
      if(!rb)rb = gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
      
      rb.isKinematic = false ;
      rb.useGravity = true;
      rb.interpolation = RigidbodyInterpolation.Interpolate ;
      
      // Axis used for torque and for projecting the speed; physic_forward_3ds uses -up instead of
      // forward.
      Vector3 rot_vec = 	physic_forward_3ds ? (-m_transform.up): (m_transform.forward) ;
      
      // Planes never get random torque here.
      if(physic_torque_max != 0 && !is_plane)
        rb.AddTorque(rot_vec * Random.Range(physic_torque_min, physic_torque_max), ForceMode.Acceleration);
      
      if(physic_use_speed &&  m_spline_controller_ex ) {
        // VelocityChange ignores mass. Planes keep 80% of their speed along rot_vec minus the
        // global fall vector; other objects keep the full projected speed minus physic_fall_force
        // upward.
        if(is_plane) rb.AddForce (Vector3.Project(m_spline_controller_ex.GetSpeedVector(), rot_vec) *0.8f - 
                       globals.s_plane_fall_down_force_vector , ForceMode.VelocityChange);
        else 
                rb.AddForce (Vector3.Project(m_spline_controller_ex.GetSpeedVector(), rot_vec) - Vector3.up * physic_fall_force, ForceMode.VelocityChange);
     
        // Moves the object 90% of one frame along speed minus fall vector; e.g. (0,-10,50) at 0.02
        // s moves it by (0,-0.18,0.9).
        m_transform.position = m_transform.position + 
                                ( m_spline_controller_ex.GetSpeedVector() - globals.s_plane_fall_down_force_vector) * (0.9f * Time.deltaTime);
                                    
      }
                             
      // Radius 0 applies the full force regardless of distance from the centre.
      if(physic_explosion_force != 0)
        rb.AddExplosionForce (physic_explosion_force, m_transform.position , 0, physic_explosion_upwards);
    }
    
    if(physical_childs) {
      // Direct children only, one per frame; their torque uses this object's forward, not rot_vec.
      foreach(Transform tr in m_transform) {
        rb = tr.GetComponent<Rigidbody>();
      
        if(!rb) { rb = tr.gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody; }
        
        rb.isKinematic = false ;
        rb.useGravity = true;
        rb.interpolation = RigidbodyInterpolation.Interpolate ;
   
       if(physic_torque_max != 0)
          rb.AddTorque(m_transform.forward * Random.Range(physic_torque_min, physic_torque_max), ForceMode.Acceleration);
        
        if(physic_explosion_force != 0)
          rb.AddExplosionForce (physic_explosion_force, m_transform.position , 0, physic_explosion_upwards);
        
        yield return null;
      }
    }
    
    Vector3 speed_vector = Vector3.zero ;

    // Speed is only worked out when the child list is non-empty; without a spline controller it
    // stays zero.
    if(physic_use_speed && m_spline_controller_ex && physical_child_list.Length != 0){
       if(!plane_always_fall) yield return m_spline_controller_ex.StartCoroutine( m_spline_controller_ex.DoDestructPhysical () );
       // Example: speed magnitude 40, physic_fall_force 5 → 40 along forward and 5 down.
       speed_vector = m_spline_controller_ex.GetSpeedVector().magnitude * m_transform.forward - Vector3.up * physic_fall_force ;
    }
       
    foreach(GameObject go in physical_child_list) {
      if(physical_childs_detach) go.transform.parent = null;
      if(physic_detach_joint) {
        Joint joint = (Joint)go.GetComponent(typeof(Joint));
        if(joint) joint.breakForce = 0 ;
      }
      
      rb = go.GetComponent<Rigidbody>();

      if(!rb) { rb = go.AddComponent(typeof(Rigidbody)) as Rigidbody; }
      
      rb.isKinematic = false ;
      rb.useGravity = true;
      rb.interpolation = RigidbodyInterpolation.Interpolate ;
      
	  if(physic_torque_max != 0)
        rb.AddTorque(m_transform.forward * Random.Range(physic_torque_min, physic_torque_max), ForceMode.Acceleration);
        
      if(physic_use_speed) 
        rb.AddForce (speed_vector, ForceMode.VelocityChange);

      if(physic_explosion_force != 0)
        rb.AddExplosionForce (physic_explosion_force, m_transform.position , 0, physic_explosion_upwards);
        
      yield return null;
    }
  }
    
  /// <summary>
  /// Bypasses the distance check and the vulnerable and destroyable flags, then destroys this
  /// object and its children.
  /// </summary>
  public virtual void  OnForcedDestroy () {
    m_health = 0 ;
    m_vulnerable = true;
    m_destroyable = true;
    OnDestroyMy();
    BroadcastMessage("OnDestroyMy", null, SendMessageOptions.DontRequireReceiver);
  }
  
  public virtual void  OnDestroyMy () {
    // Children reached by a parent's broadcast still obey their own vulnerable and destroyable
    // flags.
    if(m_destroyed || m_vulnerable == false || m_destroyable == false) return ;
    
    // Set first so the broadcast call back into this component returns at once.
    m_destroyed = true ;
    
    // Cleared so a later OnSpawn can start a new undestroyable period.
    m_inside_undestroyable_coroutine = false ;
    
    if(enemy_type!=eEnemyType.ET_NONE)
      globals.StatsEnemyKilled(enemy_type);

    if(on_path_destroy.Length != 0) {
      foreach(GameObject go in on_path_destroy)
        go.SendMessage("OnPathDestroy");
    }
    
    if(notify_destroyed_counter)
      notify_destroyed_counter.OnObjectDestroyed();
  
    // Material, mesh and dissolve changes all need the main renderer.
    if (mesh_renderer) {
      if(material_destroyed) { 
        mesh_renderer.sharedMaterial = material_destroyed ;
        
        if(mesh_renderer_list.Length !=0) {
          foreach(Renderer r in mesh_renderer_list)
            r.sharedMaterial= material_destroyed;
        }  
        
      }
          
      if(mesh_destroyed) {
        // The destroyed mesh goes on the MeshFilter next to mesh_renderer, which may not be this
        // object.
        MeshFilter mf = (MeshFilter)mesh_renderer.gameObject.GetComponent(typeof(MeshFilter));
        if(mf) mf.mesh = mesh_destroyed ;
      }
      
      if(alpha_decline_time != 0)
        StartCoroutine(DoAlphaDecline());
    }
    
    if(explosion)
      explosion.OnExplosion((explode_on_player_pos==false)?m_transform.position:player_controller.s_player_pos);
    
    if(bonus_type != eBonusType.BONUS_NONE) 
      bonus.SpawnBonus(bonus_type, m_transform.position) ;
    
    if(on_spawned_destroyed && m_spawner)
      m_spawner.SpawnedDestroyed(gameObject);
    
    // Without a dissolve, deactivate after physics now; with one, DoAlphaDecline starts DoDestruct
    // when it ends, and its MakePhysical call then returns at once.
    if(deactivate_on_destroy || deactivate_on_destroy_recursive) {
      if(alpha_decline_time == 0) {
        StartCoroutine(DoDestruct());
        return ;
      }
    }
    
    StartCoroutine(MakePhysical());
    
    return ;
  }
  
  /// <summary>
  /// Waits for MakePhysical, including its one-per-frame child loops, then deactivates; a plane
  /// skipped by the fall counter is still deactivated.
  /// </summary>
  public virtual IEnumerator DoDestruct() {
    yield return StartCoroutine(MakePhysical());
    
    if(deactivate_on_destroy)
      gameObject.active = false ;
    else if(deactivate_on_destroy_recursive)
      gameObject.SetActiveRecursively(false);
  }

  public virtual IEnumerator  DoAlphaDecline ()  {
    float td  = alpha_decline_time;
      
    // Trees dissolve in 70% of the time and start part way: cutoff begins at 1 - 0.7 = 0.3.
    if(alpha_decline_tree) {
      td*=0.7f;
      globals.StatsEnemyKilled(eEnemyType.ET_TREE);
    } else if(alpha_decline_tent) globals.StatsEnemyKilled(eEnemyType.ET_TENT);
    
    float cutoff = 0 ;
    
    // td is clamped at 0, so the loop ends exactly when the time runs out.
    while(td != 0) {
      td = Mathf.Max(0, td - Time.deltaTime);
      
      // cutoff rises from 0 to 1; with time 2, after 0.5 s td is 1.5 and cutoff 0.25.
      cutoff = 1.0f - td / alpha_decline_time; ;
      // Reading .material makes an instance for this renderer, so the shared material stays
      // untouched.
      mesh_renderer.material.SetFloat("_Cutoff", cutoff );
      
      if(alpha_decline_tree)
        mesh_renderer.material.SetFloat("_Fire_Cutoff",  Mathf.Clamp((cutoff - 0.2f)* 1.1f, 0, 1 ));
      else if(alpha_decline_tent)
        mesh_renderer.material.SetFloat("_Fire_Cutoff",  Mathf.Clamp((cutoff - 0.05f), 0, 1 ));
      else {
        // At cutoff 0.25 this gives (0.15)*1.1 = 0.165, and the colour is half-way to dark (t
        // 0.5); past cutoff 0.5 the tint is fully dark.
        mesh_renderer.material.SetFloat("_Fire_Cutoff",  Mathf.Clamp((cutoff - 0.1f) * 1.1f, 0, 1 ));
        mesh_renderer.material.color = Color.Lerp(Color.white, s_color_destroyed, cutoff  *2.0f ) ;
      }
      
      if(mesh_renderer_list.Length !=0) {
        foreach(Renderer r in mesh_renderer_list)
          r.sharedMaterial = mesh_renderer.material;
      }
      
      yield return null;
    }
    
    
    // Kept so SetDefaultMaterial can Destroy the instance on the next spawn.
    m_alpha_material = mesh_renderer.material ;
      
    if(material_burned){ 
      mesh_renderer.sharedMaterial = material_burned ;
      if(mesh_renderer_list.Length !=0) {
        foreach(Renderer r in mesh_renderer_list)
          r.sharedMaterial= material_burned;
      }
    }
      
    // Deactivation waits until the dissolve is complete.
    if(deactivate_on_destroy ||deactivate_on_destroy_recursive) StartCoroutine(DoDestruct());
  }
  
  /// <summary>
  /// Runs in reverse to the dissolve: cutoff falls from 1 to 0 over _fadein_time.
  /// </summary>
  public virtual IEnumerator  DoAlphaFadeIn ( float _fadein_time)  {
    float td  = _fadein_time;
      
    float cutoff = 0 ;
    
    if(material_spawn) {
      td = _fadein_time;
      cutoff = 0 ;
      
      // Blocks damage and player contact until the fade ends.
      m_inside_spawn_material_change = true ;
      
      mesh_renderer.sharedMaterial = material_spawn ;
      if(mesh_renderer_list.Length !=0) {
        foreach(Renderer r in mesh_renderer_list)
          r.sharedMaterial = material_spawn;
      }
      
      if(explosion_spawn) {
        explosion_spawn.gameObject.SetActiveRecursively(true);
        explosion_spawn.OnExplosionSelf();
      }
      
      while(td != 0) {
        td = Mathf.Max(0, td - Time.deltaTime);
        cutoff = td / _fadein_time;
        mesh_renderer.material.SetFloat("_Cutoff", cutoff );
        mesh_renderer.material.SetFloat("_Fire_Cutoff", Mathf.Clamp((cutoff -0.1f) * 1.1f, 0, 1 ));
        
        if(mesh_renderer_list.Length !=0) {
          foreach(Renderer r in mesh_renderer_list)
            r.sharedMaterial = mesh_renderer.material;
        }

        if(shadow_renderer) {
          Color shadow_color = shadow_renderer.material.color;
          // Shadow alpha grows to its original value; original 0.6 at cutoff 0.5 gives 0.3.
          shadow_color.a = (1.0f - cutoff) * m_shared_shadow_material.color.a;
          shadow_renderer.material.color = shadow_color;
        }
        
        yield return null;
      }
               
      // Back on the shared materials, which ends the spawn look on all renderers.
      SetDefaultMaterial();
      
      SetDefaultShadowMaterial();
    
      if(explosion_spawn)
        explosion_spawn.gameObject.SetActiveRecursively(false);
      
      m_inside_spawn_material_change = false ;
    }
  }
  
  
  

  public virtual void  SetHealth ( float _health)  {
    // Sets an absolute value scaled by difficulty; the inspector health is left as is.
    m_health = _health * globals.s_diff_enemy_health_ratio;
  }
  
  public virtual void  SetHealthMultiplyer ( float _health_mp)  {
    // Relative to the inspector health; 100 * 2 * 1.5 gives 300.
    m_health = health * _health_mp * globals.s_diff_enemy_health_ratio;
  }

  public virtual void  OnSetVulnerable ()  {
    m_vulnerable = true ;
  }

  public virtual void  OnSetInvulnerable ()  {
    m_vulnerable = false ;
  }
  
  public virtual void  OnSetDestroyable ()  {
    m_destroyable = true ;
  }

  public virtual void  OnSetUndestroyable ()  {
    m_destroyable = false ;
  }
  /// <summary>
  /// A second call while one runs is ignored, whatever its time.
  /// </summary>
  public virtual IEnumerator  SetUndestroyableTime ( float _undestroyable_time)  {
    if(m_inside_undestroyable_coroutine) yield break ;
    
    m_inside_undestroyable_coroutine = true ;
    
    m_destroyable = false ;
    yield return new WaitForSeconds(_undestroyable_time);
    // Afterwards the object is destroyable even if OnSetUndestroyable was called during the wait.
    m_destroyable = true ;
    
    m_inside_undestroyable_coroutine = false ;
  }
  
  public virtual bool IsDestroyed () {
    return m_destroyed ;
  }
}
