/*
 * Binds a shape GameObject's mesh components, materials and outline points. It then has the
 * shape's MeshCreator build the mesh, either from another MeshCreator or from the points at z 0.
 */
using UnityEngine;
using iSlash;
using Vectrosity;
using GameFramework;

public class ShapeCompView
{
	public MeshFilter MeshFilter;

	public MeshRenderer MeshRenderer;

	public GameObject Shape;

	public MeshCreator MeshCreator;

	public Material[] ShapeMaterials;

	public ShapePoint[] ShapePoints;

	public ShapePoint[] OriginPoints;

	public void Init(GameObject parent, GameObject shape, ShapePoint[] points, Material[] materials, MeshCreatorSettings meshSettings, MeshCreator mainMeshCreator = null)
	{
		Shape = shape;
		ShapeMaterials = materials;
		ShapePoints = points;
		// This is a separate array from ShapePoints, so replacing elements of one leaves the other
		// as it was.
		OriginPoints = (ShapePoint[])points.Clone();
		MeshFilter = Shape.GetComponent<MeshFilter>();
		MeshRenderer = Shape.GetComponent<MeshRenderer>();
		MeshRenderer.sharedMaterials = ShapeMaterials;
		MeshCreator = Shape.GetComponent<MeshCreator>();
		MeshCreator.settings = meshSettings;
		// Building from a main MeshCreator returns early and skips the random texture offset.
		if (mainMeshCreator != null)
		{
			MeshCreator.Create(mainMeshCreator);
			return;
		}
		int count = points.Length;
		Vector3[] outline = new Vector3[count];
		for (int i = 0; i < count; i++)
		{
			outline[i] = new Vector3(points[i].x, points[i].y, 0f);
		}
		MeshCreator.Create(outline);
		Vector2 minTextureOffset = MeshCreator.minTextureOffset;
		Vector2 offsetRange = MeshCreator.maxTextureOffset - minTextureOffset;
		// One random factor is used for both axes, so the offset lies on the line from min to max.
		// For example, min (0,0), max (1,0.5) and a factor of 0.4 give (0.4,0.2).
		Vector2 extraTextureOffset = minTextureOffset + offsetRange * Random.Range(0f, 1f);
		MeshCreator.InitMainShapeExtraTextureOffset(extraTextureOffset);
	}
}
