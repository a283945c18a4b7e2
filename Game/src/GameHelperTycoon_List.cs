using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Valteren.Util;
using UnityEngine;
using VELVOTEC_RUNNER;

#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// Includes util functions	designed specifically for this project.
/// </summary>
public static partial class GameHelperTycoon
{
    public static T[] remove<T>(this T[] source, params IList<T>[] targets)
    {
        List<T> items_to_remove = new List<T>();

        int num_targets = targets.Length;
        for (int i = 0; i < num_targets; i++)
        {
            items_to_remove.AddRange(targets[i]);
        }

        List<T> result = new List<T>();
        int num_source = source.Length;
        for (int i = 0; i < num_source; i++)
        {
            T item = source[i];
            if (!items_to_remove.contains(item))
            {
                result.Add(item);
            }
        }

        return result.ToArray();
    }

    public static bool contains(this IList list, System.Object value)
    {
        int length = list.Count;
        for (int i = 0; i < length; i++)
        {
            if (object.Equals(list[i], value))
            {
                return true;
            }
        }

        return false;
    }

    public static bool contains_any(this string s, string[] values)
    {
        if (string.IsNullOrEmpty(s) ||
            values.is_null_empty())
        {
            return false;
        }

        foreach (string value in values)
        {
            if (string.IsNullOrEmpty(value))
            {
                continue;
            }

            if (s.Contains(value))
            {
                return true;
            }
        }

        return false;
    }

    public static bool contains_all(this string s, string[] values)
    {
        if (string.IsNullOrEmpty(s) ||
            values.is_null_empty())
        {
            return false;
        }

        foreach (string value in values)
        {
            if (string.IsNullOrEmpty(value))
            {
                continue;
            }

            if (!s.Contains(value))
            {
                return false;
            }
        }

        return true;
    }
}
