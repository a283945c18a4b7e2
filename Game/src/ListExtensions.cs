/*
 * Extension helpers for lists that return a default value instead of throwing when the list is
 * null, the index is out of range or the list is empty. first, last and value_or_default all rely
 * on the bounds check in is_index_valid, and pop and get_random_entry check is_null_or_empty
 * first.
 */
using System.Collections.Generic;

public static class ListExtensions
{
	#region Index

	public static bool is_index_valid<T>(this IList<T> list, int index)
	{
		return (list != null && index >= 0 && index < list.Count);
	}

	public static T value_or_default<T>(this IList<T> list, int index, T default_value = default(T))
	{
		return list.is_index_valid(index) ? list[index] : default_value;
	}

	public static bool is_null_or_empty<T>(this ICollection<T> collection)
	{
		return (collection == null || collection.Count == 0);
	}

	#endregion

	#region Elements

	public static T first<T>(this IList<T> list)
	{
		return list.value_or_default(0);
	}

	public static T last<T>(this IList<T> list)
	{
		// The null check must come before list.Count, which would throw on null. An empty list
		// gives index -1, which is_index_valid rejects, so the default comes back.
		return (list == null) ? default(T) : list.value_or_default(list.Count - 1);
	}

	public static T pop<T>(this List<T> list)
	{
		if (list.is_null_or_empty())
		{
			return default(T);
		}

		int index = list.Count - 1;
		T item = list[index];
		list.RemoveAt(index);
		return item;
	}

	/// <summary>
	/// Contains uses the type's default equality and scans the list, so each call costs time in
	/// proportion to the list's length.
	/// </summary>
	public static bool add_unique<T>(this List<T> list, T item)
	{
		if (list.Contains(item))
		{
			return false;
		}

		list.Add(item);
		return true;
	}

	public static T get_random_entry<T>(this IList<T> list)
	{
		if (list.is_null_or_empty())
		{
			return default(T);
		}

		// With int arguments Range excludes its upper bound, so the index runs from 0 to Count -
		// 1.
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	#endregion
}
