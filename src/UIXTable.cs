using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Paged grid: columns side by side every columnWidth units, rows stacked down each column every
/// rowHeight units. One cell is selected and kept at the table's origin; a drag (through
/// UIDragXTable) moves the grid and its release snaps to the nearest cell, which becomes the
/// selection.
/// </summary>
public class UIXTable : MonoBehaviour
{
	public float columnWidth = 400f;
	public float rowHeight = 100f;

	public Action SelectionChangeEvent;

	private class Cell
	{
		public GameObject item;
		public object id;
	}

	private List<List<Cell>> columns = new List<List<Cell>>();
	private int selectedColumn;
	private int selectedRow;
	private float dragX;
	private float dragY;

	public int AddColumn()
	{
		columns.Add(new List<Cell>());
		return columns.Count - 1;
	}

	/// <summary>
	/// Adds to the last column, creating the first one if there is none.
	/// </summary>
	public void AddItem(GameObject item)
	{
		if (columns.Count == 0)
		{
			AddColumn();
		}
		AddItem(item, columns.Count - 1, null);
	}

	public void AddItem(GameObject item, int column)
	{
		AddItem(item, column, null);
	}

	public void AddItem(GameObject item, int column, object id)
	{
		InsertItem(item, column, GetRowCount(column), id);
	}

	public void InsertItem(GameObject item, int column, int row, object id)
	{
		while (columns.Count <= column)
		{
			AddColumn();
		}
		Cell cell = new Cell();
		cell.item = item;
		cell.id = id;
		columns[column].Insert(Math.Max(0, Math.Min(row, columns[column].Count)), cell);

		item.transform.parent = transform;
		item.transform.localRotation = Quaternion.identity;
		item.transform.localScale = Vector3.one;
		Reposition();
	}

	public void Clear()
	{
		foreach (List<Cell> column in columns)
		{
			foreach (Cell cell in column)
			{
				if (cell.item != null)
				{
					Destroy(cell.item);
				}
			}
		}
		columns.Clear();
		selectedColumn = 0;
		selectedRow = 0;
		dragX = 0f;
		dragY = 0f;
	}

	public int GetColumnsCount()
	{
		return columns.Count;
	}

	public int GetRowCount(int column)
	{
		return (column >= 0 && column < columns.Count) ? columns[column].Count : 0;
	}

	public int GetSelectedColumn()
	{
		return selectedColumn;
	}

	/// <summary>
	/// Null when the selected cell is empty or was added without an ID.
	/// </summary>
	public object GetSelectedItemId()
	{
		if (selectedRow < GetRowCount(selectedColumn))
		{
			return columns[selectedColumn][selectedRow].id;
		}
		return null;
	}

	public void SetSelection(int column, int row)
	{
		SetSelection(column, row, false);
	}

	/// <summary>
	/// The grid has no scroll animation, so the move is always immediate. SelectionChangeEvent is
	/// raised only when the cell holds an item.
	/// </summary>
	public void SetSelection(int column, int row, bool immediate)
	{
		selectedColumn = Math.Max(0, Math.Min(column, columns.Count - 1));
		selectedRow = Math.Max(0, Math.Min(row, GetRowCount(selectedColumn) - 1));
		dragX = 0f;
		dragY = 0f;
		Reposition();

		if (selectedRow < GetRowCount(selectedColumn) && SelectionChangeEvent != null)
		{
			SelectionChangeEvent();
		}
	}

	public void OnPress(bool pressed)
	{
		if (!pressed && (dragX != 0f || dragY != 0f))
		{
			int column = selectedColumn - Mathf.RoundToInt(dragX / columnWidth);
			int row = selectedRow + Mathf.RoundToInt(dragY / rowHeight);
			SetSelection(column, row, false);
		}
	}

	public void OnDrag(Vector2 delta)
	{
		dragX += delta.x;
		dragY += delta.y;
		Reposition();
	}

	private void Reposition()
	{
		for (int c = 0; c < columns.Count; c++)
		{
			for (int r = 0; r < columns[c].Count; r++)
			{
				if (columns[c][r].item != null)
				{
					columns[c][r].item.transform.localPosition = new Vector3(
						(c - selectedColumn) * columnWidth + dragX,
						(selectedRow - r) * rowHeight + dragY, 0f);
				}
			}
		}
	}
}
