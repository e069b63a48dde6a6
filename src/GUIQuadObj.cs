// GUIQuadObj: one sprite quad of the HUD mesh (health bar, lives, backgrounds, special weapon buttons).
using UnityEngine;

// Shell: members called by the game; the behaviour is written with the HUD work.
[System.Serializable]
public class GUIQuadObj : MonoBehaviour
{
	public Vector2 Location { get; set; }
	public Vector2 Scale { get; set; }
	public int Width { get; set; }
	public bool Visible { get; set; }
	public float Alpha { get; set; }
	public Vector2 UV { get; set; }

	public virtual Rect GetScreenRectMy()
	{
		return new Rect();
	}

	public virtual bool HitTest(Vector3 _point)
	{
		return false;
	}
}
