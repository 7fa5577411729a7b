/*
 * Exercises the vertical and horizontal table components on a reset engine, checking row
 * placement, id lookup, scrolling into view and column selection.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ScreenTests
{
	static GameObject Row(string strName)
	{
		return new GameObject(strName);
	}

	[Fact]
	public void VerticalTableKeepsRowsInOrderAndFindsThemById()
	{
		EngineHost.Reset();
		UIVTable table = new GameObject("Table").AddComponent<UIVTable>();
		// With 100-unit rows in a 200-unit view two rows fit, and rows stack downward from y 0.
		table.rowHeight = 100f;
		table.viewHeight = 200f;
		GameObject a = Row("a"), b = Row("b"), c = Row("c");
		table.AddItem(a, "a");
		table.AddItem(b, "b");
		table.InsertItem(c, 0);
		Assert.Equal(new float[] { 0f, -100f, -200f }, new float[] { c.transform.localPosition.y, a.transform.localPosition.y, b.transform.localPosition.y });

		// A swap in place exchanges the ids, so each id finds the row now showing it.
		table.SwapItemId("a", "b");
		Assert.Same(b, table.GetItemInstance("a"));
		Assert.Same(a, table.GetItemInstance("b"));

		// Bringing the last row into view scrolls only as far as needed.
		table.EnsureItemInBounds("a");
		// After the swap, id "a" names row b, the third row, reaching 300 below the top; fitting
		// it in a 200-unit view needs a scroll of 100, which lifts row c to y 100.
		Assert.Equal(100, table.GetScrollY());
		Assert.Equal(100f, c.transform.localPosition.y);
	}

	[Fact]
	public void HorizontalTableCentresTheSelectedColumnAndReportsItsId()
	{
		EngineHost.Reset();
		UIXTable table = new GameObject("Table").AddComponent<UIXTable>();
		int iChanges = 0;
		table.SelectionChangeEvent += delegate { iChanges++; };
		GameObject first = Row("first"), second = Row("second");
		table.AddItem(first, table.AddColumn(), "1");
		table.AddItem(second, table.AddColumn(), "2");
		// Column 1 is the second item: selecting it centres it at x 0, leaves the first one column
		// width left and fires one change event.
		table.SetSelection(1, 0);
		Assert.Equal("2", table.GetSelectedItemId());
		Assert.Equal(0f, second.transform.localPosition.x);
		Assert.Equal(-table.columnWidth, first.transform.localPosition.x);
		Assert.Equal(1, iChanges);
	}
}
