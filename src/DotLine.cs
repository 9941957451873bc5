/*
 * Wraps one instance of the P_RedFork prefab as a warning marker: a dotted line sprite stretched
 * between two points, with a red sprite at their midpoint. Warning lays both out and starts the
 * animation. The animation ends by deactivating the object, so a pool holding it can hand it out
 * again.
 */
using System;
using System.Collections.Generic;
using iSlash;
using Entitas;
using UnityEngine;
using DG.Tweening;
using GameFramework;
using GameFramework.Event;
using GameSlash;
using Vectrosity;

public class DotLine
{
	private VectorLine _line;

	private GameObject _gameObject;

	private Material _material;

	private float _zvalue;

	private SpriteRenderer _redSpriteRenderer;

	private SpriteRenderer _blackLineRenderer;

	private GameObject _redForkGameObject;

	private List<Vector3> _linePoints = new List<Vector3>(2);

	public GameObject gameObject
	{
		get
		{
			return _gameObject;
		}
	}

	public DotLine(float z, Material lineMaterial)
	{
		_zvalue = z;
		_gameObject = (GameObject)UnityEngine.Object.Instantiate(GameBattleResource.BattleResource.GetAsset("P_RedFork"));
		_redSpriteRenderer = _gameObject.transform.Find("Sprite_Red").GetComponent<SpriteRenderer>();
		_blackLineRenderer = _gameObject.transform.Find("Sprite_DotLine").GetComponent<SpriteRenderer>();
	}

	public void Warning(Vector2 from, Vector2 to)
	{
		// begin and end extend the segment by 0.5 past each end. Their difference points the same
		// way as from - to, so they only set the rotation, while the sprite length uses the plain
		// distance.
		Vector2 offset = (from - to).normalized * 0.5f;
		Vector2 begin = from + offset;
		Vector2 end = to - offset;
		_blackLineRenderer.transform.localRotation = Quaternion.Euler(0f, 0f, SlashMath.Angle2D(1f, 0f, begin.x - end.x, begin.y - end.y) + 180f);
		float length = Vector2.Distance(from, to);
		_blackLineRenderer.size = new Vector2(length, _blackLineRenderer.size.y);
		Vector3 delta = to - from;
		// The red sprite sits halfway along the segment, relative to the root, which is placed at
		// from.
		_redSpriteRenderer.transform.localPosition = new Vector2(delta.x / 2f, delta.y / 2f);
		_gameObject.transform.SetPositionX(from.x);
		_gameObject.transform.SetPositionY(from.y);
		_gameObject.transform.SetPositionZ(_zvalue);
		PlayWarningAnimation();
	}

	private void PlayWarningAnimation()
	{
		// The red sprite starts transparent and at zero scale, then fades and scales in together
		// over 0.2 s.
		_redSpriteRenderer.color = new Color(_redSpriteRenderer.color.r, _redSpriteRenderer.color.g, _redSpriteRenderer.color.b, 0f);
		_redSpriteRenderer.transform.localScale = Vector3.zero;
		Sequence showSequence = DOTween.Sequence();
		showSequence.Join(_redSpriteRenderer.DOFade(1f, 0.2f));
		showSequence.Join(_redSpriteRenderer.transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f));
		showSequence.SetAutoKill(true).SetUpdate(true).Play();
		// The dotted line is hidden instantly. Each blink loop shows it for 0.05 s and hides it
		// for 0.05 s, so 8 loops last 0.8 s.
		_blackLineRenderer.DOColor(new Color(0.2f, 0.2f, 0.2f, 0f), 0f);
		Sequence blinkSequence = DOTween.Sequence();
		blinkSequence.Append(_blackLineRenderer.DOColor(new Color(0.2f, 0.2f, 0.2f, 1f), 0f));
		blinkSequence.AppendInterval(0.05f);
		blinkSequence.Append(_blackLineRenderer.DOColor(new Color(0.2f, 0.2f, 0.2f, 0f), 0f));
		blinkSequence.AppendInterval(0.05f);
		// Runs once after all loops, deactivating the object so it can be reused.
		blinkSequence.onComplete = OnAnimationDidFinish;
		blinkSequence.SetLoops(8).SetUpdate(true).Play();
	}

	private void OnAnimationDidFinish()
	{
		_gameObject.SetActive(false);
	}
}
