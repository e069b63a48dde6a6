// GUIQuadMgr: builds the HUD mesh from the GUIQuadObj quads.
using UnityEngine;
using System.Collections.Generic;

// One mesh for the whole HUD: a quad for each visible GUIQuadObj below this object, mapped onto the HUD atlas.
[System.Serializable]
public class GUIQuadMgr : MonoBehaviour
{
	/// <summary>
	/// Pixel size of the atlas texture; each quad's uv and size are divided by it to get texture
	/// coordinates in 0..1.
	/// </summary>
	public Vector2 atlas_size = new Vector2(1024, 1024);

	/// <summary>
	/// Rebuilds the whole mesh on every call, with four vertices, uvs and colours and two triangles
	/// for each visible quad. With no visible quads the mesh ends up empty.
	/// </summary>
	public virtual void DoMeshUpdate()
	{
		MeshFilter mesh_filter = (MeshFilter) GetComponent(typeof(MeshFilter));
		if (!mesh_filter)
			mesh_filter = (MeshFilter) gameObject.AddComponent(typeof(MeshFilter));

		List<Vector3> vertices = new List<Vector3>();
		List<Vector2> uvs = new List<Vector2>();
		List<Color> colors = new List<Color>();
		List<int> triangles = new List<int>();

		foreach (GUIQuadObj quad in GetComponentsInChildren(typeof(GUIQuadObj)))
		{
			if (!quad.Visible)
				continue;

			Rect rect = quad.GetLayoutRect();
			int first = vertices.Count;

			// Layout y grows downward, so it is negated; the corners run top-left, top-right,
			// bottom-right, bottom-left.
			vertices.Add(new Vector3(rect.xMin, -rect.yMin, 0));
			vertices.Add(new Vector3(rect.xMax, -rect.yMin, 0));
			vertices.Add(new Vector3(rect.xMax, -rect.yMax, 0));
			vertices.Add(new Vector3(rect.xMin, -rect.yMax, 0));

			float u0 = quad.UV.x / atlas_size.x;
			float u1 = (quad.UV.x + quad.size.x) / atlas_size.x;
			// Atlas rows count from the top, while v counts from the bottom. For example, uv.y 0
			// and size.y 64 on 1024 give v0 1 and v1 0.9375.
			float v0 = 1 - quad.UV.y / atlas_size.y;
			float v1 = 1 - (quad.UV.y + quad.size.y) / atlas_size.y;

			uvs.Add(new Vector2(u0, v0));
			uvs.Add(new Vector2(u1, v0));
			uvs.Add(new Vector2(u1, v1));
			uvs.Add(new Vector2(u0, v1));

			for (int i = 0; i < 4; ++ i)
				colors.Add(new Color(1, 1, 1, quad.Alpha));

			// Triangles (0,1,2) and (0,2,3), offset by first, cover this quad's four vertices.
			triangles.AddRange(new int[] { first, first + 1, first + 2, first, first + 2, first + 3 });
		}

		Mesh mesh = mesh_filter.mesh;
		mesh.Clear();
		mesh.vertices = vertices.ToArray();
		mesh.uv = uvs.ToArray();
		mesh.colors = colors.ToArray();
		mesh.triangles = triangles.ToArray();
	}
}
