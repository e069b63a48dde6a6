/*
 * Plays a flipbook from a texture sheet of u_tiles by v_tiles cells. Every anim_time / cells
 * seconds it moves the main texture offset to the next cell and wraps after the last. Both tile
 * counts must be at least 1.
 */
using UnityEngine;

[System.Serializable]
public class uv_shift_tiled : MonoBehaviour
{
	public float anim_time = 1.0f;
	public int u_tiles = 1;
	public int v_tiles = 1;
	
	private float m_u_pos = 0;
	private float m_v_pos = 0;
	
	private float m_u_tile_shift;
	private float m_v_tile_shift;
	
	// Handle animation
	private float m_frame_time;
	private int m_frame;
	private float m_one_frame_time;
	
	// Use this for initialization
	public virtual void Start()
	{
		m_u_tile_shift = 1.0f / u_tiles;
		m_v_tile_shift = 1.0f / v_tiles;
		
		m_one_frame_time = anim_time / (u_tiles * v_tiles);
		m_frame_time = m_one_frame_time;
		m_frame = 0;
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
		m_frame_time -= Time.deltaTime;
		if (m_frame_time <= 0)
		{
			m_frame_time += m_one_frame_time;
			
			m_frame++;
			if (m_frame >= ( u_tiles * v_tiles))
				m_frame = 0;
			
			m_u_pos = (m_frame % u_tiles) * m_u_tile_shift;
			// Rows count down from the top. With 2 by 2 tiles, frame 3 gives u = 1 * 0.5 = 0.5 and
			// v = 1 - 1 * 0.5 = 0.5.
			m_v_pos = 1.0f - (m_frame / u_tiles) * m_v_tile_shift;
		}
		
		renderer.sharedMaterial.mainTextureOffset = new Vector2(m_u_pos, m_v_pos);

	}
}
