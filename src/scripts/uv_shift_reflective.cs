/*
 * Sets the _Reflect offset: u follows the camera's x position over 100, and v scrolls with time at
 * v_shift.
 */
using UnityEngine;

[System.Serializable]
public class uv_shift_reflective : MonoBehaviour
{
	public float u_shift = 0.5f;
	public float v_shift = 0.5f;

	public virtual void Update()
	{
		renderer.sharedMaterial.SetTextureOffset("_Reflect", new Vector2(Mathf.Repeat(camera_movement.s_camera_pos.x / 100, 1.0f), Mathf.Repeat(Time.time * v_shift, 1.0f)));
	}
}
