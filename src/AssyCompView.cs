/*
 * Caches a mesh's bounds size and center, and derives Pivot per axis as Center / Size + 0.5, so a
 * center of 1 with a size of 4 gives 0.75.
 */
using UnityEngine;

public class AssyCompView
{
	public Vector3 Center;

	public Vector3 Pivot;

	public Vector3 Size;

	public void Init(MeshFilter meshFilter)
	{
		Size = meshFilter.mesh.bounds.size;
		Center = meshFilter.mesh.bounds.center;
		Pivot = new Vector3((Center.x + Size.x * 0.5f) / Size.x, (Center.y + Size.y * 0.5f) / Size.y, (Center.z + Size.z * 0.5f) / Size.z);
	}
}
