/*
 * Static list helpers. max_element makes one pass to find the item with the largest selected key,
 * skipping null items and any item the optional predicate rejects.
 */
using System;
using System.Collections.Generic;

public static class ListHelper
{
	#region Index

	public static bool is_index_valid<T>(IList<T> list, int index)
	{
		return (list != null && index >= 0 && index < list.Count);
	}

	#endregion

	#region Search

	public static T max_element<T, U>(IList<T> list, Func<T, U> selector, Func<T, bool> predicate) where U : IComparable
	{
		T result = default(T);
		if (list == null)
		{
			return result;
		}

		bool is_found = false;
		U max = default(U);
		for (int i = 0, iend = list.Count; i < iend; ++i)
		{
			T item = list[i];
			if (item == null || (predicate != null && !predicate(item)))
			{
				continue;
			}

			U value = selector(item);
			// is_found lets the first match win even when its key is below default(U), such as a
			// negative key. The strict > keeps the earliest of equal maxima. With no match,
			// default(T) comes back.
			if (!is_found || value.CompareTo(max) > 0)
			{
				is_found = true;
				max = value;
				result = item;
			}
		}

		return result;
	}

	#endregion
}
