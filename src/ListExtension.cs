/*
 * Returns a random element of a list or array and throws on null; the integer Random.Range
 * excludes its upper bound, which keeps every index valid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ListExtension
{
    public static T GetRandom<T>(this List<T> list)
    {
        if (list == null)
        {
            throw new ArgumentNullException("list");
        }

        // Empty input gives index 0, so the indexing throws.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
    public static T GetRandom<T>(this T[] array)
    {
        if (array == null)
        {
            throw new ArgumentNullException("array");
        }

        return array[UnityEngine.Random.Range(0, array.Length)];
    }
}
