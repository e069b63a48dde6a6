/*
 * Hides its whole root hierarchy on Start, then plays each listed Animation at anim_speed on the
 * first RunEvents call.
 */
using UnityEngine;

public class AnimSpeedSet : MonoBehaviour 
{
	public Animation[] animation_list; 
	public float anim_speed = 1.0f;

	/// <summary>
	/// Makes RunEvents one-shot, so later calls return at once.
	/// </summary>
	private bool m_triggered = false; 	

	public virtual void Start () 
	{
	    transform.root.gameObject.SetActiveRecursively( false );
	}
	
	public virtual void RunEvents () 
	{
		if ( m_triggered == true )
			return; 

		m_triggered = true; 

		for ( int ix = 0; ix < animation_list.Length; ix++ )
		{
			animation_list[ix].Play(); 
			foreach( AnimationState s in animation_list[ix] )
				s.speed = anim_speed; 
		} 
	}
}
