using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Vertical scrolling list. Rows become children of the table, are stacked top-down every
/// rowHeight units, and keep the ID they were added with so they can be found again. Dragging
/// (forwarded from the rows) scrolls the list; the scroll position is counted downwards from the
/// top in the same units.
/// </summary>
public class UIVTable : MonoBehaviour
{
	public float rowHeight = 100f;
	public float viewHeight = 600f;

	private List<GameObject> items = new List<GameObject>();
	private List<object> ids = new List<object>();
	private float scrollY;

	public void Init()
	{
		scrollY = 0f;
		Reposition();
	}

	public void AddItem(GameObject item)
	{
		AddItem(item, null);
	}

	public void AddItem(GameObject item, object id)
	{
		InsertItem(item, items.Count, id);
	}

	public void InsertItem(GameObject item, int index)
	{
		InsertItem(item, index, null);
	}

	private void InsertItem(GameObject item, int index, object id)
	{
		index = Math.Max(0, Math.Min(index, items.Count));
		item.transform.parent = transform;
		item.transform.localRotation = Quaternion.identity;
		item.transform.localScale = Vector3.one;
		items.Insert(index, item);
		ids.Insert(index, id);
		Reposition();
	}

	public void Clear()
	{
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i] != null)
			{
				Destroy(items[i]);
			}
		}
		items.Clear();
		ids.Clear();
		SetScrollY(scrollY);
	}

	public GameObject GetItemInstance(string id)
	{
		int index = IndexOf(id);
		return index >= 0 ? items[index] : null;
	}

	/// <summary>
	/// Exchanges the IDs of two rows, for rows whose contents were swapped in place.
	/// </summary>
	public void SwapItemId(string id1, string id2)
	{
		int index1 = IndexOf(id1);
		int index2 = IndexOf(id2);
		if (index1 >= 0)
		{
			ids[index1] = id2;
		}
		if (index2 >= 0)
		{
			ids[index2] = id1;
		}
	}

	/// <summary>
	/// Scrolls just far enough for the whole row to be in view.
	/// </summary>
	public void EnsureItemInBounds(string id)
	{
		int index = IndexOf(id);
		if (index < 0)
		{
			return;
		}

		float top = index * rowHeight;
		if (top < scrollY)
		{
			SetScrollY(top);
		}
		else if (top + rowHeight > scrollY + viewHeight)
		{
			SetScrollY(top + rowHeight - viewHeight);
		}
	}

	public int GetScrollY()
	{
		return (int)scrollY;
	}

	/// <summary>
	/// The largest scroll position, where the last row touches the bottom of the view.
	/// </summary>
	public int GetScrollBottom()
	{
		return (int)Math.Max(0f, items.Count * rowHeight - viewHeight);
	}

	public void SetScrollY(float y)
	{
		scrollY = Mathf.Clamp(y, 0f, GetScrollBottom());
		Reposition();
	}

	public void ScrollToTop()
	{
		SetScrollY(0f);
	}

	void OnDrag(Vector2 delta)
	{
		SetScrollY(scrollY + delta.y);
	}

	private int IndexOf(string id)
	{
		for (int i = 0; i < ids.Count; i++)
		{
			if (id != null && id.Equals(ids[i]))
			{
				return i;
			}
		}
		return -1;
	}

	private void Reposition()
	{
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i] != null)
			{
				items[i].transform.localPosition = new Vector3(0f, scrollY - i * rowHeight, 0f);
			}
		}
	}
}
