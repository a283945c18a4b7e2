/*
 * Extension methods for lists of IWeightedObject: one refreshes each entry's cached weight, and
 * the other picks a random entry with probability in proportion to its Weight.
 */
using System.Collections.Generic;

public static class WeightedObjectHelper
{
	#region Weights

	public static void cache_weights<T>(this IList<T> list) where T : IWeightedObject
	{
		if (list == null)
		{
			return;
		}

		for (int i = 0, iend = list.Count; i < iend; ++i)
		{
			if (list[i] != null)
			{
				list[i].cache_weight();
			}
		}
	}

	public static T get_random_weighted_entry<T>(this IList<T> list) where T : IWeightedObject
	{
		if (list == null || list.Count == 0)
		{
			return default(T);
		}

		int total = 0;
		for (int i = 0, iend = list.Count; i < iend; ++i)
		{
			if (list[i] != null)
			{
				list[i].cache_weight();
			}

			if (list[i] != null && list[i].Weight > 0)
			{
				total += list[i].Weight;
			}
		}

		// Null entries and weights of zero or less add nothing, so a list with no positive weight
		// returns default.
		if (total <= 0)
		{
			return default(T);
		}

		int roll = UnityEngine.Random.Range(0, total);
		for (int i = 0, iend = list.Count; i < iend; ++i)
		{
			if (list[i] == null || list[i].Weight <= 0)
			{
				continue;
			}

			// Random.Range with int arguments excludes total. For weights 2, 0 and 3, total is 5:
			// rolls 0 to 1 pick the first entry and rolls 2 to 4 pick the third.
			roll -= list[i].Weight;
			if (roll < 0)
			{
				return list[i];
			}
		}

		return default(T);
	}

	#endregion
}
