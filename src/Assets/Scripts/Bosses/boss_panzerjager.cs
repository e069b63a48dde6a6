/*
 * Scrolls two hit materials each frame. Their texture offsets come from two uv_shift objects,
 * which move in opposite directions when the object turns about Y and all drift at a constant
 * rate, within a clamped range. Start must cache the transform and the initial yaw, because Update
 * compares each frame against the previous yaw. A collider on a layer in the explosion mask
 * entering the trigger starts the volumetric explosion coroutine.
 */
using UnityEngine;

[System.Serializable]
public class boss_panzerjager : MonoBehaviour 
{
    public uv_shift uv_shift_left;
    public uv_shift uv_shift_right;

    public Material hit_material_left;
    public Material hit_material_right;

    public ExplosionVolumetric explosion_volumetric = null;
    


    private float m_prev_rot_y = 0;


    private Transform m_transform = null;

	// Use this for initialization
	public virtual void Start () 
    {
        m_transform = transform;

        m_prev_rot_y = m_transform.eulerAngles.y;
    }
	
	// Update is called once per frame
	public virtual void Update () 
    {
        // With the game paused, the stored yaw is not updated either, so any turn made during the
        // pause is applied on the first unpaused frame.
        if (Time.deltaTime == 0)
            return;


		float rot_y = m_transform.eulerAngles.y;
        // DeltaAngle returns the signed shortest difference, so a turn from 359 to 1 degrees gives
        // 2, not -358.
        float rot_y_delta = Mathf.DeltaAngle(m_prev_rot_y, rot_y);

        // Turning moves the two sides in opposite directions: a +10 degree yaw change gives left
        // -5 and right +5.
        uv_shift_left.u_shift -= rot_y_delta * 0.5f;
        uv_shift_right.u_shift += rot_y_delta * 0.5f;


        //---uv anim---
        uv_shift_left.u_shift -= Time.deltaTime * 2f;
        uv_shift_right.u_shift -= Time.deltaTime * 2f;


        // The -2 per second drift alone takes a side from 0.15 down to the -0.5 floor in 0.325
        // seconds.
        uv_shift_left.u_shift = Mathf.Clamp(uv_shift_left.u_shift, -0.5f, 0.15f);
        uv_shift_right.u_shift = Mathf.Clamp(uv_shift_right.u_shift, -0.5f, 0.15f);


        hit_material_left.mainTextureOffset = uv_shift_left.GetUVPos();
        hit_material_right.mainTextureOffset = uv_shift_right.GetUVPos();

        m_prev_rot_y = rot_y;
	}


    public virtual void OnTriggerEnter(Collider other)
    {
        // Layer mask test: for example, layer 8 checks bit value 256 of the mask.
        if (explosion_volumetric && (ExplosionVolumetric.s_explosion_mask & (1 << other.gameObject.layer)) != 0)
            explosion_volumetric.StartCoroutine(explosion_volumetric.DoExplosionAsync(other.gameObject, 0));
   }

    public virtual void Main() { }
}
