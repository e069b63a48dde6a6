/*
 * While enabled, registers this object's transform and renderer with the shared CoronaParticler so
 * that a corona of corona_type is drawn for it, and removes it on disable. Awake hides the
 * object's own renderer, but the renderer is still passed on for its bounds.
 */
using System;
using UnityEngine;
[Serializable]
public class CoronaActivator : MonoBehaviour
{
	public int corona_type;
	private Transform m_transform;
	private Renderer m_renderer;

	public virtual void OnEnable()
	{
		if (CoronaParticler.s_instance && this.m_transform && this.m_renderer)
			CoronaParticler.s_instance.AddCorona(this.m_transform, this.m_renderer, this.corona_type);
	}

	public virtual void OnDisable()
	{
		if (CoronaParticler.s_instance && this.m_transform)
			CoronaParticler.s_instance.RemoveCorona(this.m_transform);
	}

	public virtual void Awake()
	{
		(this).renderer.enabled = false;
		this.m_transform = (this).transform;
		this.m_renderer = (this).renderer;
	}

	public virtual void Main()
	{
	}
}
