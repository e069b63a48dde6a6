/*
 * Routes editor gizmo callbacks through DrawGizmoInternal: once with no offset at all times, and
 * twice more with z offsets of +0.5 and -0.5 while selected.
 */
using UnityEngine;


public class AnimationGizmo : MonoBehaviour 
{
	public Transform child_obj; 

	// Use this for initialization
	public virtual void Awake () 
	{
	}

    public virtual void OnDrawGizmos()
    {
		DrawGizmoInternal( Vector3.zero, false, null );
    }

    public virtual void OnDrawGizmosSelected()
    {
		DrawGizmoInternal( new Vector3( 0, 0, 0.5f ), true, null );
		DrawGizmoInternal( new Vector3( 0, 0, -0.5f ), true, null );
    }

	public virtual void DrawGizmoInternal( Vector3 _pos_offset, bool selected, GameObject trigger_obj )
	{
    }
}
