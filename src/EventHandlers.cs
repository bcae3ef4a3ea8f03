/*
 * Keeps an ordered list of handlers of any type. AddHandler ignores items already present,
 * RemoveHandler drops the first equal item, and the indexer reads or replaces an item by position.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventHandlers<T>
{
    public EventHandlers()
    {
    }

    private List<T> handlers = new List<T>();

    public void AddHandler(T item)
    {
        if (handlers.IndexOf(item) == -1)
        {
            handlers.Add(item);
        }
    }

    public void RemoveHandler(T item)
    {
        handlers.Remove(item);
    }

    public void Clear()
    {
        handlers.Clear();
    }

    public int Count
    {
        get
        {
            return handlers.Count;
        }
    }

    public T this[int key]
    {
        get
        {
            return handlers[key];
        }
        set
        {
            handlers[key] = value;
        }
    }
}
