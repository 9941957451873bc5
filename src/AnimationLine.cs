/*
 * Draws a polyline as a white LineRenderer, with an optional red one over it. Both are children of
 * a given parent and use local coordinates. The constructor clones the materials, builds both
 * renderers with matching settings and leaves them hidden. Show gives each renderer the same point
 * array and activates it, Hide deactivates them, and IsActive reports which of the two ran last.
 */
using UnityEngine;
using UnityEngine.Rendering;
using iSlash;

public class AnimationLine
{
	public Material RedMaterial;

	public Material WhiteMaterial;

	private GameObject _redLine;

	private GameObject _whiteLine;

	private bool _isActive;

	public AnimationLine(Material white, float whiteWidth, Material red, float redWidth, GameObject parent, bool isBind = true, bool isLoop = true)
	{
		WhiteMaterial = Object.Instantiate(white);
		// Without binding, white goes to queue 3003 and red to 3004, so the red line draws after
		// the white one.
		if (!isBind)
		{
			WhiteMaterial.renderQueue = 3003;
		}
		if (red)
		{
			RedMaterial = Object.Instantiate(red);
		}
		if (!isBind && RedMaterial)
		{
			RedMaterial.renderQueue = 3004;
		}
		_whiteLine = new GameObject("whitLine");
		LineRenderer whiteRenderer = _whiteLine.AddComponent<LineRenderer>();
		whiteRenderer.useWorldSpace = false;
		whiteRenderer.startWidth = whiteWidth;
		whiteRenderer.endWidth = whiteWidth;
		whiteRenderer.material = WhiteMaterial;
		whiteRenderer.receiveShadows = false;
		whiteRenderer.shadowCastingMode = ShadowCastingMode.Off;
		whiteRenderer.loop = isLoop;
		_whiteLine.transform.parent = parent.transform;
		_whiteLine.transform.localPosition = Vector3.zero;
		_whiteLine.transform.localEulerAngles = Vector3.zero;
		_whiteLine.transform.localScale = Vector3.one;
		// The red line exists only when a red material was passed, so Show and Hide check _redLine
		// before touching it.
		if (RedMaterial)
		{
			_redLine = new GameObject("redLine");
			LineRenderer redRenderer = _redLine.AddComponent<LineRenderer>();
			redRenderer.material = RedMaterial;
			redRenderer.useWorldSpace = false;
			redRenderer.receiveShadows = false;
			redRenderer.startWidth = redWidth;
			redRenderer.endWidth = redWidth;
			redRenderer.shadowCastingMode = ShadowCastingMode.Off;
			redRenderer.loop = isLoop;
			_redLine.transform.parent = parent.transform;
			_redLine.transform.localPosition = Vector3.zero;
			_redLine.transform.localEulerAngles = Vector3.zero;
			_redLine.transform.localScale = Vector3.one;
		}
		// The line starts hidden, so nothing renders until Show is called.
		Hide();
	}

	public void SetParent(Transform parent)
	{
	}

	public void Init(Vector3[] vectorlines)
	{
	}

	public void Show(ShapePoint[] shapePoint)
	{
		// Flattens each 2D shape point to a 3D point at ZCollection.EffectZ, in the parent's local
		// space because useWorldSpace is off.
		Vector3[] points = new Vector3[shapePoint.Length];
		for (int i = 0; i < shapePoint.Length; i++)
		{
			points[i] = new Vector3(shapePoint[i % shapePoint.Length].x, shapePoint[i % shapePoint.Length].y, ZCollection.EffectZ);
		}
		Show(points);
	}

	private bool IsReflexAngle(Vector3 v1, Vector3 v2, Vector3 v3)
	{
		// True when the angle at v2 between the arms toward v1 and v3 is under 90 degrees. For
		// example, v1=(1,0,0), v2 at the origin and v3=(1,1,0) give 45 degrees and true.
		return Vector3.Angle(v3 - v2, v1 - v2) < 90f;
	}

	public void Show(Vector3[] points)
	{
		_isActive = true;
		_whiteLine.SetActive(true);
		LineRenderer whiteRenderer = _whiteLine.GetComponent<LineRenderer>();
		// Setting positionCount first makes the renderer draw exactly this many points, and loop
		// then joins the last point back to the first.
		whiteRenderer.positionCount = points.Length;
		whiteRenderer.SetPositions(points);
		if (_redLine)
		{
			_redLine.SetActive(true);
			LineRenderer redRenderer = _redLine.GetComponent<LineRenderer>();
			redRenderer.positionCount = points.Length;
			redRenderer.SetPositions(points);
		}
	}

	public void Hide()
	{
		_isActive = false;
		_whiteLine.SetActive(false);
		if (_redLine)
		{
			_redLine.SetActive(false);
		}
	}

	public bool IsActive()
	{
		return _isActive;
	}
}
