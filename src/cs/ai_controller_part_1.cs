/*
 * Flies an AI plane forward at constant speed while steering sideways toward enemy_plane's x,
 * banking with its lateral speed and placing an optional shadow. Awake records the start position
 * and the weapons component. OnSpawn and OnDestroyMy set the alive flag, which gates Update.
 */
using UnityEngine;

[System.Serializable]
public class ai_controller : MonoBehaviour {
  public float speed = 6f;
  public float smooth = 2f;
  public float tiltAngle = 30f;
  public float max_move_speed = 20f;
  public float acceleration = 20f;
  public GameObject particle_explosion;
  public GameObject enemy_plane;
  public Transform shadow;
  public Vector3 shadow_offset = Vector3.zero;

  Vector3 moveDirection = Vector3.zero;
  Vector3 move_speed = Vector3.zero;
  float roll = 0;
  Vector3 start_position = Vector3.zero;
  bool alive;

  weapons active_weapons;

  public virtual void Awake() {
    start_position = transform.position;
    active_weapons = (weapons)gameObject.GetComponent("weapons");
    alive = true;
  }

  public virtual void OnSpawn() {
    alive = true;
    moveDirection.x = 0;
    move_speed.x = 0;
  }

  public virtual void OnCollisionEnter(Collision collisionInfo) {
    if ( !alive ) return;
  }

  public virtual void Update() {
    if ( !alive || Time.deltaTime == 0 ) return;
    if ( !enemy_plane ) {
      MonoBehaviour.print("FATAL: NO ENEMY");
      return;
    }

    Vector3 l_distance_to_target = enemy_plane.transform.position - transform.position;
    if ( Mathf.Abs(l_distance_to_target.x) > 0.5f ) {
      // Speeds up in proportion to the x gap, with the gap capped at ±40. For example, a gap of 10
      // with acceleration 20 and a frame time of 0.02 adds 4, and the result is clamped to
      // ±max_move_speed.
      move_speed.x = Mathf.Clamp(move_speed.x + Mathf.Clamp(l_distance_to_target.x, -40f, 40f) * acceleration * Time.deltaTime, -max_move_speed, max_move_speed);
    }
    
    // Damping removes 5×deltaTime of the speed each frame, which is 10% at a frame time of 0.02.
    move_speed.x = move_speed.x - move_speed.x * 5f * Time.deltaTime;
    
    moveDirection.x = move_speed.x * Time.deltaTime;
    // Moves sideways only when the enemy is at least 15 units behind on z. Otherwise the lateral
    // step is zeroed, though speed and roll still update.
    if ( Mathf.Abs(l_distance_to_target.z) < 15f || l_distance_to_target.z > 1f ) moveDirection.x = 0;

    // Roll scales with lateral speed: 10 out of a maximum of 20 with tiltAngle 30 gives 15
    // degrees.
    roll = (tiltAngle * move_speed.x) / max_move_speed;
    float pitch = 0 * tiltAngle;
    Quaternion rot = Quaternion.Euler(pitch, transform.eulerAngles.y, roll);
    transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * smooth);
    transform.position += new Vector3(moveDirection.x, 0, speed * Time.deltaTime);

    if ( shadow ) {
      // The shadow takes the root's yaw turned by 180 degrees and its roll negated, and follows
      // the root at shadow_offset.
      Vector3 euler_angles = new Vector3(0, transform.root.eulerAngles.y + 180, -transform.root.eulerAngles.z);
      Quaternion q = shadow.rotation;
      q.eulerAngles = euler_angles;
      shadow.rotation = q;
      shadow.position = transform.root.position + shadow_offset;
    }
  }

  public virtual void OnDestroyMy() { alive = false; }
}
