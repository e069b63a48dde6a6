/*
 * Scrolls the lightmap with time and scrolls the main texture the opposite way, so the two layers
 * drift against each other. Both offsets are worked out from Time.time, so no state is kept.
 */
using UnityEngine;

[System.Serializable]
public class uv_shift_water : MonoBehaviour
{
	public float u_shift = 0.5f;
	public float v_shift = 0.5f;

	public virtual void Update()
	{
		renderer.sharedMaterial.SetTextureOffset("_LightMap", new Vector2(Mathf.Repeat(Time.time * u_shift, 1.0f), Mathf.Repeat(Time.time * v_shift, 1.0f)));
		renderer.sharedMaterial.mainTextureOffset = new Vector2(Mathf.Repeat(Time.time * -u_shift, 1.0f), Mathf.Repeat(Time.time * -v_shift - 0.006f, 1.0f));
	}
}
