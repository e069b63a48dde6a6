// GUIManager: the HUD's camera, reachable through the s_instance singleton.
using UnityEngine;

[System.Serializable]
public class GUIManager : MonoBehaviour
{
	public Camera gui_camera;

	public static GUIManager s_instance;

	public virtual void Awake()
	{
		s_instance = this;

		if (!gui_camera)
			gui_camera = (Camera)GetComponent(typeof(Camera));
	}
}
