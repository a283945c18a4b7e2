/*
 * Sorts a list of ISortable items in place by a chosen key, building a sorted copy with LINQ and
 * writing it back element by element.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class SortingHelper
{
	#region Sort

	public static void sort<T>(this IList<T> list, SortType sort_type, bool ascending = true) where T : ISortable
	{
		if (list == null || list.Count < 2 || sort_type == SortType.None)
		{
			return;
		}

		// Null items get an empty or zero key instead of throwing, and LINQ ordering is stable, so
		// items with equal keys keep their order.
		Func<T, IComparable> key = null;
		switch (sort_type)
		{
			case SortType.DisplayName:
				key = x => (x == null) ? string.Empty : x.DisplayName;
				break;

			case SortType.UniqueID:
				key = x => (x == null) ? string.Empty : x.UniqueID;
				break;

			case SortType.Weight:
				key = x => (x == null) ? 0 : x.SortWeight;
				break;
		}

		List<T> sorted = ascending ? list.OrderBy(key).ToList() : list.OrderByDescending(key).ToList();
		for (int i = 0, iend = sorted.Count; i < iend; ++i)
		{
			list[i] = sorted[i];
		}
	}

	#endregion
}
