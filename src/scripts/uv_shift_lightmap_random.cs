/*
 * Scrolls the shared material's _LightMap offset by u_shift and v_shift per second, wrapping into
 * [0, 1), so every object using that material moves together.
 */
using UnityEngine;

[System.Serializable]
public class uv_shift_lightmap_random : MonoBehaviour
{
	public float u_shift = 0.5f;
	public float v_shift = 0.5f;

	private float m_u_shift;
	private float m_v_shift;
	
	private Vector2 m_uv_pos = new Vector2(0.0f, 0.0f);

	public virtual void Update()
	{
		m_uv_pos.x = Mathf.Repeat(m_uv_pos.x + Time.deltaTime * u_shift, 1.0f);
		m_uv_pos.y = Mathf.Repeat(m_uv_pos.y + Time.deltaTime * v_shift, 1.0f);
		renderer.sharedMaterial.SetTextureOffset("_LightMap", m_uv_pos);
	}
}
