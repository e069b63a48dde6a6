/*
 * Holds inspector-set distances, offsets and timings for a follow camera; it has no behaviour, so
 * whatever reads these fields gives them meaning.
 */
using UnityEngine;

[System.Serializable]
public class FollowCamera : MonoBehaviour
{
	public float follow_camera_start_dist_x;
	public float follow_camera_start_dist_y;
	
	public float follow_camera_start_dist = 200.0f;
	public float follow_camera_dist = 150.0f;

	public float follow_camera_end_dist_x;
	public float follow_camera_end_dist_y;
	public float follow_camera_end_dist = 200.0f;
	
	public float follow_camera_stay_time = 10.0f;
	public float follow_lerp_time = 4.0f;
}
