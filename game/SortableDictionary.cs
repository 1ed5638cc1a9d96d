using System;
using System.Collections.Generic;
 
/// <summary>
/// Represents a dictionary whose values can be compared with each other.
/// </summary>
/// <typeparam name="TKey">The key type</typeparam>
/// <typeparam name="TValue">The value type</typeparam>
public class SortableDictionary<TKey, TValue> : Dictionary<TKey, TValue> where TValue : System.IComparable<TValue>
{
    /// <summary>
    /// A comparison predicate used to sort a keyvalue pair by their values.
    /// </summary>
    private static Comparison<KeyValuePair<TKey, TValue>> compareValues =
         (a, b) => a.Value.CompareTo(b.Value);
}
