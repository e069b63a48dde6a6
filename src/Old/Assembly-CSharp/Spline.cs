// Spline: a path that SplineControllerEx moves enemies and the camera along (attack_spline, triggered_events).
using UnityEngine;

// Shell: members called by the game; the behaviour is written with the splines work.
[System.Serializable]
public class Spline : MonoBehaviour
{
	public static bool s_splines_visible = false;

	public bool AutoRolling = false;

	public virtual int CalcStartIndex(float _time_offset, int _start_idx)
	{
		return 0;
	}

	public virtual int UpdateInternal(float _current_time, int _current_idx, SplineControllerEx _controller)
	{
		return 0;
	}

	public virtual void DrawGizmoInternal(Vector3 _offset, bool _selected, GameObject _owner)
	{
	}
}
