/*
 * Builds and plays a runtime clip that eases material alpha from 0 to 2 over 1 s. It also turns
 * the main texture rotation from 0 to 360 every 1.8 s, looping.
 */
using UnityEngine;
using Boo.Lang;

[RequireComponent(typeof(Animation))]
[System.Serializable]
public class MaterialAnimation : MonoBehaviour
{
	public virtual void Start()
	{
		var clip = new AnimationClip();
		clip.SetCurve("", typeof(Material), "_Color.a", AnimationCurve.EaseInOut(0, 0, 1, 2));
		var curve = AnimationCurve.Linear(0, 0, 1.8f, 360);
		curve.postWrapMode = WrapMode.Loop;
		clip.SetCurve("", typeof(Material), "_MainTex.rotation", curve);
		animation.AddClip(clip, clip.name);
		animation.Play(clip.name);
	}
}
