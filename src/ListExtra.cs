/*
 * Resizes a List<T> in place: shrinking removes the tail, and growing appends copies of a fill
 * value.
 */
using System.Collections.Generic;
using System.Linq;

public static class ListExtra
{
    public static void Resize<T>(this List<T> list, int sz, T c)
    {
        int cur = list.Count;
        
        if (sz < cur)
        {
            list.RemoveRange(sz, cur - sz);
        }
        else if (sz > cur)
        {
            if (sz > list.Capacity)
            {
                list.Capacity = sz;
            }
            // For reference types every appended slot holds the same object. The parameterless
            // overload fills with a single new T().
            list.AddRange(Enumerable.Repeat(c, sz - cur));
        }
    }

    public static void Resize<T>(this List<T> list, int sz) where T: new()
    {
        Resize(list, sz, new T());
    }
}
