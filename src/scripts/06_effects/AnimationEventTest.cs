/*
 * Builds a clip at runtime that eases local x from 0 to 10 over 3 s. One second in, an event calls
 * InstantiateParticle, which spawns prefab at the object's current position and rotation.
 */
using UnityEngine;
using Boo.Lang;

[RequireComponent(typeof(Animation))]
[System.Serializable]
public class AnimationEventTest : MonoBehaviour
{
	public GameObject prefab;
	
	public virtual void Start()
	{
		var clip = new AnimationClip();
		var curve = AnimationCurve.EaseInOut(0, 0, 3, 10);
		clip.SetCurve("", typeof(Transform), "m_LocalPosition.x", curve);
		var ev = new AnimationEvent();
		ev.time = 1;
		ev.functionName = "InstantiateParticle";
		clip.AddEvent(ev);
		animation.AddClip(clip, "test");
		animation.Play("test");
	}
	
	public virtual void InstantiateParticle(AnimationEvent animEvent)
	{
		Instantiate(prefab, transform.position, transform.rotation);
	}
}
