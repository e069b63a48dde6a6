/*
 * Holds a camera setup and writes it to a camera. Only the camera's pitch changes; yaw and roll
 * are kept.
 */
using UnityEngine;

[System.Serializable]
public class CameraInfo
{
	public Vector3 pos = new Vector3( 0, 130, -36 );
	public float rotation_x = 55f;
	public float fov = 60;
	public float clip_near = 20;
	public float clip_far = 400;

	public virtual void ApplyToCamera( Camera _camera )
	{
		_camera.transform.position = pos;
		var target_roll = rotation_x;
		Vector3 tmp_vec2 = _camera.transform.eulerAngles;
		tmp_vec2.x = target_roll;
		_camera.transform.eulerAngles = tmp_vec2;
		_camera.fieldOfView = fov;
		_camera.nearClipPlane = clip_near;
		_camera.farClipPlane = clip_far;
	}

}
