// GUIQuadObj: one sprite quad of the HUD mesh (health bar, lives, backgrounds, special weapon buttons).
using UnityEngine;

// The HUD is laid out in the 768x1024 pixels of the HUD camera's view (GUIManager.gui_camera), y down; a quad shows
// the part of the HUD atlas at uv with its size, centred on its location. GUIQuadMgr builds the mesh from the quads.
[System.Serializable]
public class GUIQuadObj : MonoBehaviour
{
	public Vector2 location = Vector2.zero;
	public Vector2 size = new Vector2(64, 64);
	public Vector2 uv = Vector2.zero;
	public Vector2 scale = Vector2.one;
	public bool visible = true;
	public float alpha = 1.0f;

	public Vector2 Location
	{
		get { return location; }
		set { location = value; }
	}

	public Vector2 Scale
	{
		get { return scale; }
		set { scale = value; }
	}

	public int Width
	{
		get { return (int) size.x; }
		set { size.x = value; }
	}

	public bool Visible
	{
		get { return visible; }
		set { visible = value; }
	}

	public float Alpha
	{
		get { return alpha; }
		set { alpha = value; }
	}

	public Vector2 UV
	{
		get { return uv; }
		set { uv = value; }
	}

	// the quad in the HUD layout
	public virtual Rect GetLayoutRect()
	{
		float width = size.x * scale.x;
		float height = size.y * scale.y;

		return new Rect(location.x - width * 0.5f, location.y - height * 0.5f, width, height);
	}

	// the quad on the screen, in pixels with y from the bottom
	public virtual Rect GetScreenRectMy()
	{
		Rect rect = GetLayoutRect();
		Camera gui_camera = GUIManager.s_instance.gui_camera;
		Vector3 min = gui_camera.WorldToScreenPoint(new Vector3(rect.xMin, -rect.yMax, 0));
		Vector3 max = gui_camera.WorldToScreenPoint(new Vector3(rect.xMax, -rect.yMin, 0));

		return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
	}

	// _point: a point of the HUD camera's world (GUIManager.gui_camera.ScreenToWorldPoint)
	public virtual bool HitTest(Vector3 _point)
	{
		return visible && gameObject.active && GetLayoutRect().Contains(new Vector2(_point.x, -_point.y));
	}
}
