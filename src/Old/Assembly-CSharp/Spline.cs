// Spline: a path that SplineControllerEx moves enemies and the camera along (attack_spline, triggered_events).
using UnityEngine;
using System.Collections.Generic;

// The path runs through the child transforms in their order (each a SplineNode: its position and rotation), in
// Duration seconds spread over the nodes by distance; between nodes the position follows a Catmull-Rom curve and
// the rotation turns from one node's to the next. EaseIO eases a node's segment in (x) and out (y), 0..1.
[System.Serializable]
public class Spline : MonoBehaviour
{
	public static bool s_splines_visible = false;

	public bool AutoRolling = false;
	public float Duration = 10.0f;
	public Vector2 EaseIO = Vector2.zero;

	SplineNode[] m_nodes;

	SplineNode[] GetNodes()
	{
		if (m_nodes != null)
			return m_nodes;

		List<SplineNode> nodes = new List<SplineNode>();
		float length = 0;
		foreach (Transform tr in transform)
		{
			if (nodes.Count > 0)
				length += Vector3.Distance(nodes[nodes.Count - 1].Point, tr.position);
			nodes.Add(new SplineNode(tr.position, tr.rotation, length, EaseIO));
		}
		foreach (SplineNode node in nodes)
			node.Time = length > 0 ? node.Time * Duration / length : 0;

		m_nodes = nodes.ToArray();
		return m_nodes;
	}

	// index of the node that ends the segment where the path is at _time_offset, from _start_idx on; -1 when the
	// path is too short or already over
	public virtual int CalcStartIndex(float _time_offset, int _start_idx)
	{
		SplineNode[] nodes = GetNodes();
		for (int i = Mathf.Max(_start_idx, 1); i < nodes.Length; i++)
			if (nodes[i].Time > _time_offset)
				return i;
		return -1;
	}

	// places the controller's object where the path is at _current_time (plus the controller's offset) and returns
	// the index of the node that ends the current segment; at the end of the path the controller is told it finished
	public virtual int UpdateInternal(float _current_time, int _current_idx, SplineControllerEx _controller)
	{
		SplineNode[] nodes = GetNodes();
		Transform target = _controller.GetTransformRef();
		if (nodes.Length < 2 || _current_idx < 1)
		{
			_controller.SplineFinished();
			return _current_idx;
		}

		int idx = _current_idx;
		while (idx < nodes.Length - 1 && _current_time >= nodes[idx].Time)
			idx++;

		SplineNode from = nodes[idx - 1];
		SplineNode to = nodes[idx];
		float segment_time = to.Time - from.Time;
		float param = segment_time > 0 ? Mathf.Clamp01((_current_time - from.Time) / segment_time) : 1;
		param = Ease(param, from.EaseIO.x, to.EaseIO.y);

		target.position = Point(nodes, idx, param) + _controller.GetPosOffset();
		target.rotation = Quaternion.Slerp(from.Rot, to.Rot, param);

		if (_current_time >= nodes[nodes.Length - 1].Time)
			_controller.SplineFinished();

		return idx;
	}

	static float Ease(float _param, float _ease_in, float _ease_out)
	{
		float smooth = Mathf.SmoothStep(0, 1, _param);
		return Mathf.Lerp(_param, smooth, _param < 0.5f ? _ease_in : _ease_out);
	}

	// Catmull-Rom between nodes _idx - 1 and _idx
	static Vector3 Point(SplineNode[] _nodes, int _idx, float _t)
	{
		Vector3 p0 = _nodes[Mathf.Max(_idx - 2, 0)].Point;
		Vector3 p1 = _nodes[_idx - 1].Point;
		Vector3 p2 = _nodes[_idx].Point;
		Vector3 p3 = _nodes[Mathf.Min(_idx + 1, _nodes.Length - 1)].Point;
		float t2 = _t * _t;
		float t3 = t2 * _t;

		return 0.5f * (2 * p1 + (p2 - p0) * _t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * t2 + (3 * p1 - p0 - 3 * p2 + p3) * t3);
	}

	public virtual void DrawGizmoInternal(Vector3 _offset, bool _selected, GameObject _owner)
	{
		SplineNode[] nodes = GetNodes();
		Gizmos.color = _selected ? Color.yellow : Color.white;
		for (int i = 1; i < nodes.Length; i++)
			for (int step = 0; step < 8; step++)
				Gizmos.DrawLine(Point(nodes, i, step / 8.0f) + _offset, Point(nodes, i, (step + 1) / 8.0f) + _offset);
	}
}
