/*
 * Drives a bonus item that drops out of a sliced shape. On Link it looks up the item's table row,
 * places the item at the cut and launches it with a random impulse unless a tutorial is running.
 * It then sets the icon and plays the DropItem_Start tween. Tapping the item while it is active
 * and unselected destroys its entity, spawns a P_GoldNum render entity for item id 6 and fires a
 * release event, plus a tutorial event during a tutorial. Touch handling follows the component's
 * enabled state through EasyTouch subscriptions.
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
using HedgehogTeam.EasyTouch;

public class BonusView : AbstractView
{
	private Camera _Camera;

	public SpriteRenderer _CircleRenderer;

	public SpriteRenderer _ItemRenderer;

	private ITimeService _timeService;

	private GameEntity e;

	private bool isActive;

	private bool isMove;

	private bool isSelected;

	private DRItems item;

	public float MoveSpeed;

	public Rigidbody rigidbody;

	private Vector2 vec;

	/// <summary>
	/// Impulse ranges for the launch: x scales the normalized direction, y is interpolated by
	/// screen height, and z is random.
	/// </summary>
	private readonly Vector3 bonusGenerateForceMax = new Vector3(2.5f, 8f, -1f);

	private readonly Vector3 bonusGenerateForceMin = new Vector3(1.5f, 4f, -0.5f);

	/// <summary>
	/// These ranges are mapped by the cut angle's cosine (for x) and sine (for y) when building the
	/// launch direction.
	/// </summary>
	private readonly Vector3 sliceForceMax = new Vector3(4f, 6f, -1.5f);

	private readonly Vector3 sliceForceMin = new Vector3(0f, 4f, -1f);

	private readonly float sliceForceRangeXmax = 2.5f;

	private readonly float sliceForceRangeXmin = -2.5f;

	public override void Link(IEntity entity, IContext context)
	{
		// The camera and entity must be set before SetPosition, which reads e.itemBonus and
		// _Camera.orthographicSize.
		base.Link(entity, context);
		_timeService = Services.Singleton.TimeService;
		_Camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		e = (GameEntity)entity;
		item = Logic.Items.GetDrItems(e.itemBonus.TableID);
		SetPosition();
		Reset();
		SetIcon();
		PlayAnimation("DropItem_Start");
	}

	private void SetPosition()
	{
		ItemBonusComponent itemBonus = e.itemBonus;
		IntersectionPoint beginPoint = IntersectionPoint.zero;
		beginPoint.x = itemBonus.Point1.x;
		beginPoint.y = itemBonus.Point1.y;
		IntersectionPoint endPoint = IntersectionPoint.zero;
		endPoint.x = itemBonus.Point2.x;
		endPoint.y = itemBonus.Point2.y;
		float distance = IntersectionPoint.Distance(beginPoint, endPoint);
		float absDeltaX = Mathf.Abs(beginPoint.x - endPoint.x);
		// absDeltaX / distance is the cosine of the cut's angle from horizontal, so this gives its
		// angle from vertical, in the range 0 to PI/2.
		float angleOffset = Mathf.PI / 2f - Mathf.Acos(absDeltaX / distance);
		// Mathf.Sign returns 1 for zero, so a horizontal cut (dx 2, dy 0) counts as same-sign: the
		// offset is PI/2, giving 90 degrees. A rising diagonal gives 135 degrees, a falling one 45
		// degrees and a vertical cut 180 degrees.
		float cutAngle = Mathf.Sign(endPoint.x - beginPoint.x) != Mathf.Sign(endPoint.y - beginPoint.y) ? angleOffset : Mathf.PI - angleOffset;
		float side = 1f;
		// side is +1 when the shape center lies on or above the cut line and -1 below it. A
		// vertical cut has no slope and keeps +1.
		if (beginPoint.x != endPoint.x)
		{
			float slope = (endPoint.y - beginPoint.y) / (endPoint.x - beginPoint.x);
			float intercept = endPoint.y - slope * endPoint.x;
			Vector2 shapeCenter = SlashMath.GetShapeCenter(itemBonus.shapePoints);
			float lineY = slope * shapeCenter.x + intercept;
			side = shapeCenter.y >= lineY ? 1f : -1f;
		}
		float slicePower = itemBonus.slicePower;
		float cutDegrees = cutAngle * 57.29578f;
		Vector3 direction = new Vector3();
		// Above the cut, x follows the cosine of the cut angle clamped to plus or minus 2.5, and
		// only the sine part of y is scaled by slicePower. At 90 degrees, x is 0 and y is 4 + 2 *
		// slicePower.
		if (side > 0f)
		{
			direction.x = Mathf.Clamp(side * (sliceForceMin.x + Mathf.Cos(cutAngle) * (sliceForceMax.x - sliceForceMin.x)), sliceForceRangeXmin, sliceForceRangeXmax) * slicePower;
			direction.y = sliceForceMin.y + Mathf.Sin(cutAngle) * (sliceForceMax.y - sliceForceMin.y) * slicePower;
			direction.z = UnityEngine.Random.Range(sliceForceMin.z, sliceForceMax.z);
		}
		else if (cutDegrees < 30f || cutDegrees > 150f)
		{
			// Below a near-horizontal cut (under 30 or over 150 degrees), side -1 mirrors x and z
			// is damped to 75 percent.
			direction.x = Mathf.Clamp(side * (sliceForceMin.x + Mathf.Cos(cutAngle) * (sliceForceMax.x - sliceForceMin.x)), sliceForceRangeXmin, sliceForceRangeXmax) * slicePower;
			direction.y = sliceForceMin.y + Mathf.Sin(cutAngle) * (sliceForceMax.y - sliceForceMin.y) * slicePower;
			direction.z = UnityEngine.Random.Range(sliceForceMin.z, sliceForceMax.z) * 0.75f;
		}
		else if (cutDegrees < 80f || cutDegrees > 100f)
		{
			// Below a steeper cut, the angle is turned by 90 degrees. For example, 60 becomes 150,
			// whose cosine of -0.87 makes x clamp at -2.5 before the 1.5 factor, and y becomes 4 +
			// 0.5 * 6 * slicePower.
			float turnedAngle = cutDegrees >= 90f ? (cutDegrees - 90f) * Mathf.Deg2Rad : (cutDegrees + 90f) * Mathf.Deg2Rad;
			direction.x = Mathf.Clamp(sliceForceMin.x + Mathf.Cos(turnedAngle) * (sliceForceMax.x - sliceForceMin.x), sliceForceRangeXmin, sliceForceRangeXmax) * slicePower * 1.5f;
			direction.y = sliceForceMin.y + Mathf.Sin(turnedAngle) * sliceForceMax.y * slicePower;
			direction.z = UnityEngine.Random.Range(sliceForceMin.z, sliceForceMax.z) * 0.75f;
		}
		else
		{
			// Below a near-vertical cut (80 to 100 degrees), x keeps the 0 it got from the
			// constructor and only y and z are set.
			direction.y = (sliceForceMin.y + Mathf.Sin(cutAngle) * sliceForceMax.y * slicePower) * 0.5f;
			direction.z = UnityEngine.Random.Range(sliceForceMin.z, sliceForceMax.z) * 0.75f;
			if (beginPoint.x > endPoint.x)
			{
				direction.x = 0f - direction.x;
			}
		}
		// Only the normalized x feeds the force below, so y and z influence it solely through this
		// normalization.
		direction.Normalize();
		// When InitPosition equals BattleConst.Vector2Const, the spawn point is the cut's
		// midpoint.
		Vector3 spawnPosition = itemBonus.InitPosition == BattleConst.Vector2Const ? new Vector3((beginPoint.x + endPoint.x) * 0.5f, (beginPoint.y + endPoint.y) * 0.5f, -4f) : itemBonus.InitPosition;
		float viewHeight = _Camera.orthographicSize * 2f;
		// fromTop is 0 at y = +orthographicSize and 1 at y = -orthographicSize, measured from
		// world y 0. With a size of 5, y 0 gives 0.5 and forceY 6, while y -5 gives forceY 8.
		float fromTop = 1f - (viewHeight * 0.5f + spawnPosition.y) / viewHeight;
		float forceY = (bonusGenerateForceMax.y - bonusGenerateForceMin.y) * fromTop + bonusGenerateForceMin.y;
		Vector3 force = new Vector3(direction.x * UnityEngine.Random.Range(bonusGenerateForceMin.x, bonusGenerateForceMax.x), forceY, UnityEngine.Random.Range(bonusGenerateForceMin.z, bonusGenerateForceMax.z));
		base.transform.position = spawnPosition;
		// Z is forced to -3 whatever spawnPosition held.
		base.transform.SetPositionZ(-3f);
		base.transform.localScale = new Vector3(0.3f, 0.3f);
		// The item grows from 30 percent to full size over 0.5 s. SetUpdate(true) keeps the tween
		// running regardless of Time.timeScale.
		base.transform.DOScale(new Vector3(1f, 1f), 0.5f).SetUpdate(true).SetAutoKill(true);
		GameContext gameContext = Contexts.sharedInstance.game;
		// During a tutorial no impulse is applied. A DROPITEM tutorial for this item instead
		// receives the world position, formatted with the invariant culture so the decimal
		// separator is always a dot.
		if (gameContext.hasTutorial)
		{
			TutorialInfo info = gameContext.tutorial.GetInfo();
			if (info.type == TutorialType.DROPITEM && info.HasParam("itemID") && info.GetStringParam("itemID") == e.itemBonus.TableID.ToString())
			{
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				dictionary.Add("worldx", base.transform.position.x.ToString(System.Globalization.CultureInfo.InvariantCulture));
				dictionary.Add("worldy", base.transform.position.y.ToString(System.Globalization.CultureInfo.InvariantCulture));
				Services.Singleton.GameService.SendTutorialEvent(TutorialOperation.SHOWITEM, dictionary);
			}
		}
		else
		{
			rigidbody.AddForce(force, ForceMode.Impulse);
		}
	}

	public bool IsInView()
	{
		Transform cameraTransform = _Camera.transform;
		Vector2 viewportPoint = _Camera.WorldToViewportPoint(base.transform.position);
		Vector3 toItem = (base.transform.position - cameraTransform.position).normalized;
		float facing = Vector3.Dot(cameraTransform.forward, toItem);
		// facing > 0 rejects points behind the camera, whose viewport coordinates can still fall
		// within 0 to 1.
		if (facing > 0f && viewportPoint.x >= 0f && viewportPoint.x <= 1f && viewportPoint.y >= 0f && viewportPoint.y <= 1f)
		{
			return true;
		}
		return false;
	}

	private void Update()
	{
	}

	private void OnEnable()
	{
		SubscribeEvent();
	}

	private void OnDisable()
	{
		// The handler is removed on both disable and destroy; removing a handler that is not
		// attached has no effect.
		UnsubscribeEvent();
	}

	private void OnDestroy()
	{
		UnsubscribeEvent();
	}

	private void On_TouchStart(Gesture gesture)
	{
		// EasyTouch's static event reaches every subscribed item, so touches are ignored when
		// inactive, already collected, or aimed at another object.
		if (!isActive || isSelected || gesture.pickedObject != base.gameObject)
		{
			return;
		}
		if (item.Id == 6)
		{
			RenderEntity renderEntity = Contexts.sharedInstance.render.CreateEntity();
			renderEntity.AddAsset("P_GoldNum");
			renderEntity.AddPosition(base.transform.position);
			renderEntity.AddItemCoin(Logic.Items.CreateCoinItemNumber(item));
			renderEntity.AddDestroyFrame(2);
		}
		// This is set before the events fire, so a repeated touch on this object returns early.
		isSelected = true;
		e.ReplaceDestroyed(DestroyType.NormalDestroy);
		GameEntry.Event.Fire(this, new BattleReleaseItemEvent(item.Id));
		if (Contexts.sharedInstance.game.hasTutorial)
		{
			GameEntry.Event.Fire(this, new TutorialEventArgs(TutorialOperation.CLICKDROPITEM, null));
		}
	}

	protected virtual void SubscribeEvent()
	{
		EasyTouch.On_TouchStart += On_TouchStart;
	}

	protected virtual void UnsubscribeEvent()
	{
		EasyTouch.On_TouchStart -= On_TouchStart;
	}

	private void Reset()
	{
		isMove = false;
		isActive = true;
		isSelected = false;
	}

	public void OnInDone()
	{
		// vec points from the item toward the world origin; assigning the Vector3 to a Vector2
		// drops z.
		vec = Vector3.zero - base.transform.position;
		vec.Normalize();
		isMove = true;
	}

	public void OnOutDone()
	{
		e.AddDestroyed(DestroyType.NormalDestroy);
	}

	public void PlayAnimation(string animID)
	{
		// Plays every DOTweenAnimation whose id matches, including any on this object itself.
		DOTweenAnimation[] tweenAnimations = GetComponentsInChildren<DOTweenAnimation>();
		foreach (DOTweenAnimation tweenAnimation in tweenAnimations)
		{
			if (tweenAnimation.id == animID)
			{
				tweenAnimation.DOPlayById(animID);
			}
		}
	}

	private void SetIcon()
	{
		// The icon sprite comes from the CommonUI atlas, looked up by the item's IconInBottom
		// name.
		_ItemRenderer.sprite = GameAtalasResource.Instance.GetSprite("CommonUI", item.IconInBottom);
	}
}
