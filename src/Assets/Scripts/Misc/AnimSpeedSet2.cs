/*
 * Plays each listed Animation and sets every one of its states to anim_speed, only once, either
 * from Start when on_start is true or on the first external RunEvents call.
 */
using UnityEngine;

public class AnimSpeedSet2 : MonoBehaviour 
{
	public Animation[] animation_list; 
	public float anim_speed = 1.0f;
	public bool on_start = true; 

	private bool m_triggered = false; 	

	// Use this for initialization
	public virtual void Start () 
	{
	    if ( on_start == true )
			RunEvents();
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
