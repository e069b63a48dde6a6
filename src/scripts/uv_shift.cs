/*
 * Scrolls the main texture offset of the shared material by u_shift and v_shift per second, so
 * every object using that material scrolls together.
 */
using UnityEngine;

[System.Serializable]
public class uv_shift : MonoBehaviour
{
	public float u_shift = 0.5f;
	public float v_shift = 0.5f;
	
	private Vector2 m_uv = Vector2.zero;
	
	private Renderer m_renderer;

	// Use this for initialization
	public virtual void Start()
	{
		m_renderer = renderer;
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
		// Repeat keeps the offset in [0, 1): a rate of 0.5 wraps every 2 seconds.
		m_uv.x = Mathf.Repeat(m_uv.x + Time.deltaTime * u_shift, 1.0f);
		m_uv.y = Mathf.Repeat(m_uv.y + Time.deltaTime * v_shift, 1.0f);
	
		m_renderer.sharedMaterial.mainTextureOffset = m_uv;
	}
	
	public virtual Vector2 GetUVPos()
	{
		return m_uv;
	}
}
