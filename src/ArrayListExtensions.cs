/*
 * Copies an ArrayList, in order, into a presized List<T>, casting each element to T.
 */
using System.Collections;
using System.Collections.Generic;

internal static class ArrayListExtensions
{
    public static List<T> ToGenericList<T>(this ArrayList list)
    {
        List<T> result = new List<T>(list.Count);
        foreach (T item in list)
        {
            result.Add(item);
        }

        return result;
    }
}
