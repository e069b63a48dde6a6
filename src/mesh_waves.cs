/*
 * Animates a shared mesh as a wave by setting each vertex height every frame from a precomputed
 * sine table. Each vertex's index offsets its phase, and the table is filled once in Start.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class mesh_waves : MonoBehaviour
{
	public float waves_heightor = 0.25f;
	public float waves_speedor = 12.0f;
	private float[] sin_table;

	public virtual void Start()
	{
		// Precalculated sin values, scales fasrer than calculating a
		// crossplatform version of the {Mathf.Sin(Mathf.Rad2Deg * floatValue)}
		sin_table = new float[360];
		int i = 0;
		for(; i < 360; ++i)
			sin_table[i] = Mathf.Sin(Mathf.PI/180 * i);
	}

	public virtual void Update()
	{
		Mesh mesh = (GetComponent(typeof(MeshFilter)) as MeshFilter).sharedMesh;
		Vector3[] vertices = mesh.vertices;
		Vector3[] normals = mesh.normals;
		for (int i = 0; i < vertices.Length; i++)
			vertices[i].y = sin_table[(int)Mathf.Floor(Mathf.Rad2Deg *
				Mathf.Repeat(waves_speedor * Time.time + i * 2,
				Mathf.PI * 2)) % 360] * waves_heightor;
		mesh.vertices = vertices;
		// Normals are rebuilt from the new heights, so the array read above is not written back.
		mesh.RecalculateNormals();
	}
}
