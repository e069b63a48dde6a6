/*
 * Spins rot_object about one local axis at rot_speed turns per second; the stop calls set a
 * negative rot_acc that winds the speed down toward zero frame by frame.
 */
using UnityEngine;

[System.Serializable]
public class rotator : MonoBehaviour
{
    public float rot_speed;
    public float rot_acc;
    public Transform rot_object;
    public int axis_front_right_up;
    private bool alive;
    private Vector3 rot_axis;

    public rotator ()  {
        rot_speed = 1.0f;
    }


    //*********************************************************************
    //*				Awake()
    //*********************************************************************
    public virtual void  Awake (){
        alive = true;
        // Values other than 0, 1 or 2 leave rot_axis at zero, so no rotation happens.
        if (axis_front_right_up == 0)
            rot_axis = Vector3.forward;
        else if (axis_front_right_up == 1)
            rot_axis = Vector3.right;
        else if (axis_front_right_up == 2)
            rot_axis = Vector3.up;
    }
    
    //*********************************************************************
    //*				Update()
    //*********************************************************************
    public virtual void  Update ()
    {
    	if (!alive || rot_object == null)	return;
		// With a negative rot_acc, each frame moves rot_speed toward zero by -rot_acc, per frame
		// rather than per second.
		if (rot_acc != 0)	rot_speed = Mathf.MoveTowards(rot_speed, 0, -rot_acc);
    	rot_object.Rotate(rot_axis*(360.0f*rot_speed*Time.deltaTime));
    }
    
    //*********************************************************************
    //*				StopRotation()
    //*********************************************************************
    public virtual void  StopRotation (GameObject _sender)
    {
    	if (!alive || _sender != rot_object.gameObject)	return;
    	rot_acc = -0.005f;
    }

    public virtual void StopRotationNull ()
    {
		// The step scales with speed, so stopping takes about 200 frames: speed 2 gives rot_acc
		// -0.01, and 2/0.01 = 200.
		if (alive)		rot_acc = -rot_speed*0.005f;
    }

    public virtual void OnDestroyMy ()
    {
		if (alive)		rot_acc = -rot_speed*0.005f;
    }

    public virtual void Main ()
    {
    }
}
