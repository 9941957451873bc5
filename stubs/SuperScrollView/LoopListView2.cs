// Stand-in for SuperScrollView's looping list: one item a row, made by the caller from named item templates.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SuperScrollView
{
    public class LoopListViewInitParam
    {
    }

    public class LoopListViewItem2 : MonoBehaviour
    {
        internal string PrefabName;

        public int ItemIndex { get; internal set; }
        public LoopListView2 ParentListView { get; internal set; }
    }

    // The item templates are the children of Content (the list's own object when unset), found by name.
    // Every row is shown, as there is no viewport to leave some out; there is no layout or scrolling.
    public class LoopListView2 : MonoBehaviour
    {
        public Transform Content;

        private readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
        private readonly List<LoopListViewItem2> shown = new List<LoopListViewItem2>();
        private readonly List<LoopListViewItem2> recycled = new List<LoopListViewItem2>();
        private Func<LoopListView2, int, LoopListViewItem2> getItemByIndex;
        private int itemCount;
        private int currentIndex;

        public ScrollRect ScrollRect
        {
            get { return GetComponent<ScrollRect>(); }
        }

        public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex, LoopListViewInitParam initParam = null)
        {
            if (templates.Count == 0)
            {
                Transform content = Content != null ? Content : transform;
                for (int i = 0; i < content.childCount; i++)
                {
                    GameObject child = content.GetChild(i).gameObject;
                    templates[child.name] = child;
                    child.SetActive(false);
                }
            }
            itemCount = itemTotalCount;
            getItemByIndex = onGetItemByIndex;
            RefreshAllShownItem();
        }

        // Reuses a recycled item made from the same template, or makes a new one.
        public LoopListViewItem2 NewListViewItem(string itemPrefabName)
        {
            LoopListViewItem2 item = recycled.Find(x => x.PrefabName == itemPrefabName);
            if (item != null)
            {
                recycled.Remove(item);
            }
            else
            {
                if (!templates.TryGetValue(itemPrefabName, out GameObject template))
                {
                    Debug.LogError("LoopListView2: no item template named " + itemPrefabName);
                    return null;
                }
                GameObject go = Instantiate(template, template.transform.parent);
                item = go.GetComponent<LoopListViewItem2>();
                if (item == null)
                {
                    item = go.AddComponent<LoopListViewItem2>();
                }
                item.PrefabName = itemPrefabName;
                item.ParentListView = this;
            }
            item.ItemIndex = currentIndex;
            item.gameObject.SetActive(true);
            return item;
        }

        // Asks the caller again for every row; items it does not take back are hidden.
        public void RefreshAllShownItem()
        {
            if (getItemByIndex == null)
            {
                return;
            }
            recycled.AddRange(shown);
            shown.Clear();
            for (currentIndex = 0; currentIndex < itemCount; currentIndex++)
            {
                LoopListViewItem2 item = getItemByIndex(this, currentIndex);
                if (item != null)
                {
                    shown.Add(item);
                }
            }
            foreach (LoopListViewItem2 item in recycled)
            {
                item.gameObject.SetActive(false);
            }
        }

        public void MovePanelToItemIndex(int itemIndex, float offset)
        {
        }

        public void OnItemSizeChanged(int itemIndex)
        {
        }
    }
}
