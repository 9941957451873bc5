/*
 * Shows one battle item's icon together with either a remaining-use count or a cooldown fill, and
 * removes the item from the battle once it runs out. SetItemInfo loads the item's table row and,
 * for TimeType 3, its runtime info; Refresh then picks the display. A cooldown item follows its
 * RemainCD stream until the fill nearly empties. A count item depends on outside calls to
 * RefreshCount. Both paths end in DisEnable, which drops the item from the battle and hides the
 * view.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GameSlash;
using static GameSlash.Logic;
using UniRx;
using System;

public class GameBattleItemView : MonoBehaviour
{
	#region ECS
	public Image ImageItemIcon;
	public Image ImageItemCDIcon;
	public Image ImageItemCDIconBK;
	public TextMeshProUGUI TMPItemCount;
	
	private int _ItemID;
	private GameSlash.DRItems _DRItem;
	private ItemInfo _ItemInfo;
	private IDisposable _Disposable;

	private void Refresh()
	{
		ImageItemIcon.sprite = GameAtalasResource.Instance.GetSprite("CommonUI", _DRItem.StateIcon);
		ImageItemIcon.SetNativeSize();
		var showsCount = _DRItem.TimeType == 1;
		TMPItemCount.gameObject.SetActive(showsCount);
		ImageItemCDIcon.gameObject.SetActive(!showsCount);
		ImageItemCDIconBK.gameObject.SetActive(!showsCount);
		// Disposes any earlier cooldown subscription, so a reused view never has two streams
		// writing the fill.
		if(_Disposable != null)
		{
			_Disposable.Dispose();
			_Disposable = null;
		}
		ImageItemCDIcon.fillAmount = 1;
		// An item without run state yet (its effect still flying) shows a full cooldown until the
		// next Refresh.
		if(!showsCount && _ItemInfo.RemainCD != null)
		{
			_Disposable = _ItemInfo.RemainCD.TakeUntilDisable(this).Subscribe(cd => 
			{
				ImageItemCDIcon.fillAmount = cd;
				// The threshold is 0.1, not 0: any fill of 0.1 or less already retires the item.
				if(cd <= 0.1)
				{
					DisEnable();
				}
			});
		}else
		{
			// For TimeType 1 this shows the count. For a cooldown item with no RemainCD it returns
			// at once.
			RefreshCount();
		}
	}

	public void RefreshCount()
	{
		if (_DRItem.TimeType != 1)
			return;
		// Only item Id 1 (the shield count) is handled here; other count items keep their current
		// text.
		if(_DRItem.Id == 1)
		{
			var count = BattleLogicUtility.GetItemShieldCount();
			if (count == 0)
			{
				DisEnable();
			}else
			{
				TMPItemCount.text = count.ToString();
			}
		}
		
	}

	private void DisEnable()
	{
		if(_Disposable != null)
			{
				_Disposable.Dispose();
				_Disposable = null;
			}
		GameSlash.Logic.Battle.DelItem(_DRItem.Id);
		gameObject.SetActive(false);
	}

	public void SetItemInfo(int itemID)
	{
		_ItemID = itemID;
		_DRItem = GameEntry.DataTable.GetDataTable<GameSlash.DRItems>().GetDataRow(_ItemID);
		// Item info is fetched only for TimeType 3; other types, and an item not found, have none.
		_ItemInfo = default(ItemInfo);
		if(_DRItem.TimeType == 3)
		{
			var item = BattleLogicUtility.GetIteminfo(_ItemID);
			if(item.HasValue)
			{
				_ItemInfo = item.Value;
			}
		}
		gameObject.SetActive(true);
		Refresh();
	}
	#endregion
}
