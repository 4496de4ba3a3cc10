using System;
using System.Collections.Generic;
using UnityEngine;

// Scroll list keeping one object per visible row (made from TemplatePrefab); scrolling onto either end asks for more entries.
public class UIDraggablePanel2 : MonoBehaviour
{
	public int visibleCount = 4;
	public float itemHeight = 100f;

	public GameObject TemplatePrefab { get; set; }

	List<object> list = new List<object>();
	List<UIListItem> items = new List<UIListItem>();
	Action<UIListItem, object> onChange;
	Action onHead, onTail;
	int first;
	bool loading;

	public void Init(List<object> indexList, Action<UIListItem, object> change, Action head, Action tail)
	{
		list = indexList;
		onChange = change;
		onHead = head;
		onTail = tail;
		first = 0;
		Reset();
		RefreshCurrentList();
	}

	// Redraws the visible rows from the list (entries added for a page included) and ends any loading.
	public void RefreshCurrentList()
	{
		loading = false;
		Redraw();
	}

	void Redraw()
	{
		first = Mathf.Clamp(first, 0, Mathf.Max(0, list.Count - visibleCount));
		int count = Mathf.Min(visibleCount, list.Count - first);
		while (items.Count > count)
		{
			NGUITools.Destroy(items[items.Count - 1].target);
			items.RemoveAt(items.Count - 1);
		}
		while (items.Count < count)
		{
			GameObject go = Instantiate(TemplatePrefab) as GameObject;
			go.transform.parent = transform;
			go.transform.localPosition = new Vector3(0f, -itemHeight * items.Count, 0f);
			go.SetActive(true);
			items.Add(new UIListItem { target = go });
		}
		for (int i = 0; i < count; i++)
		{
			items[i].index = list[first + i];
			if (onChange != null)
				onChange(items[i], items[i].index);
		}
	}

	// Moves the view by rows; reaching the head or tail asks for more unless a page is already loading.
	public void Scroll(int rows)
	{
		first += rows;
		Redraw();
		if (loading)
			return;
		if (rows < 0 && first == 0 && onHead != null)
			onHead();
		else if (rows > 0 && first + visibleCount >= list.Count && onTail != null)
			onTail();
	}

	public void EnableHeadLoading()
	{
		loading = true;
	}

	public void EnableTailLoading()
	{
		loading = true;
	}

	public void RemoveItem(UIListItem item)
	{
		list.Remove(item.index);
		RefreshCurrentList();
	}

	public void Reset()
	{
		foreach (UIListItem item in items)
			NGUITools.Destroy(item.target);
		items.Clear();
	}
}
