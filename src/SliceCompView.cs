/*
 * Cuts a GameObject that carries a Slicer2D into pieces, either along a line between two points or
 * by an exploding slice around its position. Both paths first remove DartView, NodeAutoRotate and
 * SmoothTrail from the source. Each piece then gets a dynamic Rigidbody2D with gravity and a push
 * along +x at its mesh center. DestroyAfterTime removes each piece three seconds later.
 */
using UnityEngine;
using PigeonCoopToolkit.Effects.Trails;

public class SliceCompView
{
	private GameObject parent;

	public void Slice(Vector2 firstPoint, Vector2 secondPoint, GameObject parent)
	{
		Slicer2D slicer = parent.GetComponent<Slicer2D>();
		// Objects without a Slicer2D are left untouched.
		if (slicer == null)
		{
			return;
		}
		// Object.Destroy takes effect at the end of the frame, so these components are still
		// attached while the slice call runs; the line path strips them from each piece as well.
		Object.Destroy(slicer.GetComponent<DartView>());
		Object.Destroy(slicer.GetComponent<NodeAutoRotate>());
		Object.Destroy(slicer.GetComponentInChildren<SmoothTrail>());
		Vector2f position = new Vector2f(parent.transform.position.x, parent.transform.position.y);
		Slice2D slice2D = slicer.LinearSlice(new Pair2f(new Vector2f(firstPoint), new Vector2f(secondPoint)));
		foreach (GameObject gameObject in slice2D.gameObjects)
		{
			Object.Destroy(gameObject.GetComponent<DartView>());
			Object.Destroy(gameObject.GetComponent<NodeAutoRotate>());
			Object.Destroy(gameObject.GetComponentInChildren<SmoothTrail>());
			Rigidbody2D rigidbody2D = gameObject.GetComponent<Rigidbody2D>();
			if (rigidbody2D == null)
			{
				rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
			}
			if (rigidbody2D)
			{
				// Turning off isKinematic lets gravity and the force move the piece;
				// AddForceAtPosition uses ForceMode2D.Force and is applied once.
				rigidbody2D.isKinematic = false;
				rigidbody2D.gravityScale = 1f;
				Vector3 center = gameObject.transform.TransformPoint(gameObject.GetComponent<MeshFilter>().mesh.bounds.center);
				Vector2 forcePoint = new Vector2(center.x, center.y);
				// Pushes to the right at the mesh bounds center, in world space.
				rigidbody2D.AddForceAtPosition(new Vector2(5f, 0f), forcePoint);
			}
			// Each piece removes itself 3 s after its own Start.
			gameObject.AddComponent<DestroyAfterTime>().lifetime = 3f;
		}
	}

	public void Slice(GameObject parent)
	{
		Slicer2D slicer = parent.GetComponent<Slicer2D>();
		if (slicer == null)
		{
			return;
		}
		Object.Destroy(slicer.GetComponent<DartView>());
		Object.Destroy(slicer.GetComponent<NodeAutoRotate>());
		Object.Destroy(slicer.GetComponentInChildren<SmoothTrail>());
		Vector2f origin = new Vector2f(parent.transform.position.x, parent.transform.position.y);
		Slice2D slice2D = slicer.ExplodingSlice(origin);
		foreach (GameObject gameObject in slice2D.gameObjects)
		{
			Rigidbody2D rigidbody2D = gameObject.GetComponent<Rigidbody2D>();
			if (rigidbody2D == null)
			{
				rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
			}
			if (rigidbody2D)
			{
				rigidbody2D.isKinematic = false;
				rigidbody2D.gravityScale = 1f;
				Vector3 center = gameObject.transform.TransformPoint(gameObject.GetComponent<MeshFilter>().mesh.bounds.center);
				Vector2 position = new Vector2(center.x, center.y);
				// The push is much larger than in the line cut (115 instead of 5), at the same
				// mesh-center point.
				rigidbody2D.AddForceAtPosition(new Vector2(115f, 0f), position);
			}
			gameObject.AddComponent<DestroyAfterTime>().lifetime = 3f;
		}
	}
}
