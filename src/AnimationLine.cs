using UnityEngine;
using UnityEngine.Rendering;
using iSlash;

/// <summary>
/// Outline made of a white line and an optional red line that share the same points.
/// </summary>
public class AnimationLine
{
	public Material RedMaterial;

	public Material WhiteMaterial;

	private GameObject _redLine;

	private GameObject _whiteLine;

	private bool _isActive;

	public AnimationLine(Material white, float whiteWitdh, Material red, float redWith, GameObject parent, bool isBind = true, bool isLoop = true)
	{
		// Materials are instantiated so render queue changes do not alter the shared assets.
		WhiteMaterial = Object.Instantiate(white);
		if (!isBind)
		{
			// Unbound lines draw in a later queue, with red above white, so they sort over normal
			// transparent objects.
			WhiteMaterial.renderQueue = 3003;
		}
		if ((bool)red)
		{
			RedMaterial = Object.Instantiate(red);
		}
		if (!isBind && (bool)RedMaterial)
		{
			RedMaterial.renderQueue = 3004;
		}
		_whiteLine = new GameObject("whitLine");
		LineRenderer lineRenderer = _whiteLine.AddComponent<LineRenderer>();
		lineRenderer.useWorldSpace = false;
		float endWidth = (lineRenderer.startWidth = whiteWitdh);
		lineRenderer.endWidth = endWidth;
		lineRenderer.material = WhiteMaterial;
		lineRenderer.receiveShadows = false;
		lineRenderer.shadowCastingMode = ShadowCastingMode.Off;
		lineRenderer.loop = isLoop;
		_whiteLine.transform.parent = parent.transform;
		_whiteLine.transform.localPosition = Vector3.zero;
		_whiteLine.transform.localEulerAngles = Vector3.zero;
		_whiteLine.transform.localScale = Vector3.one;
		if ((bool)RedMaterial)
		{
			_redLine = new GameObject("redLine");
			LineRenderer lineRenderer2 = _redLine.AddComponent<LineRenderer>();
			lineRenderer2.material = RedMaterial;
			lineRenderer2.useWorldSpace = false;
			lineRenderer2.receiveShadows = false;
			endWidth = (lineRenderer2.startWidth = redWith);
			lineRenderer2.endWidth = endWidth;
			lineRenderer2.shadowCastingMode = ShadowCastingMode.Off;
			lineRenderer2.loop = isLoop;
			_redLine.transform.parent = parent.transform;
			_redLine.transform.localPosition = Vector3.zero;
			_redLine.transform.localEulerAngles = Vector3.zero;
			_redLine.transform.localScale = Vector3.one;
		}
		// Starts hidden until Show supplies points.
		Hide();
	}

	public void SetParent(Transform parent)
	{
	}

	public void Init(Vector3[] vectorlines)
	{
	}

	/// <summary>
	/// Copies the shape points at the effect depth; the modulo never wraps because i stays below
	/// the length.
	/// </summary>
	public void Show(ShapePoint[] shapePoint)
	{
		Vector3[] array = new Vector3[shapePoint.Length];
		for (int i = 0; i < shapePoint.Length; i++)
		{
			array[i] = new Vector3(shapePoint[i % shapePoint.Length].x, shapePoint[i % shapePoint.Length].y, ZCollection.EffectZ);
		}
		Show(array);
	}

	private bool IsReflexAngle(Vector3 v1, Vector3 v2, Vector3 v3)
	{
		float num = Vector3.Angle(v3 - v2, v1 - v2);
		return num < 90f;
	}

	/// <summary>
	/// Both renderers get the same points so the red line matches the white one.
	/// </summary>
	public void Show(Vector3[] points)
	{
		_isActive = true;
		_whiteLine.SetActive(true);
		LineRenderer component = _whiteLine.GetComponent<LineRenderer>();
		component.positionCount = points.Length;
		component.SetPositions(points);
		if ((bool)_redLine)
		{
			_redLine.SetActive(true);
			LineRenderer component2 = _redLine.GetComponent<LineRenderer>();
			component2.positionCount = points.Length;
			component2.SetPositions(points);
		}
	}

	public void Hide()
	{
		_isActive = false;
		_whiteLine.SetActive(false);
		if ((bool)_redLine)
		{
			_redLine.SetActive(false);
		}
	}

	public bool IsActive()
	{
		return _isActive;
	}
}
