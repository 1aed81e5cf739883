/*
 * A binary heap over items that store their own slot in HeapIndex, with room fixed at
 * construction. Add puts an item at the end and sorts it up, and RemoveFirst moves the last item
 * to the root and sorts it down. Both walks go through Swap, which moves two items and exchanges
 * their HeapIndex values, so every item's HeapIndex always names its slot in items.
 */
using System;

public interface IHeapItem<T> : IComparable<T>
{
    int HeapIndex { get; set; }
}

/// <summary>
/// Binary heap with the item that compares highest first; each item keeps its own index so that
/// Contains and UpdateItem need no search.
/// </summary>
public class Heap<T> where T : IHeapItem<T>
{
    T[] items;
    int count;

    public Heap(int maxHeapSize)
    {
        // The array never grows, so at most maxHeapSize items can be held at once.
        items = new T[maxHeapSize];
    }

    public int Count
    {
        get { return count; }
    }

    public void Add(T item)
    {
        item.HeapIndex = count;
        items[count] = item;
        count++;
        SortUp(item);
    }

    public T RemoveFirst()
    {
        T first = items[0];
        count--;
        items[0] = items[count];
        items[0].HeapIndex = 0;
        SortDown(items[0]);
        return first;
    }

    /// <summary>
    /// For an item whose priority has risen.
    /// </summary>
    public void UpdateItem(T item)
    {
        SortUp(item);
    }

    public bool Contains(T item)
    {
        // The equality test is needed because an item taken out by RemoveFirst keeps its old
        // index, which may point at a slot now holding a different item.
        return item.HeapIndex < count && Equals(items[item.HeapIndex], item);
    }

    void SortUp(T item)
    {
        while (item.HeapIndex > 0)
        {
            // Slot i has its children at 2i+1 and 2i+2, so for example slot 5's parent is slot
            // (5-1)/2 = 2.
            T parent = items[(item.HeapIndex - 1) / 2];
            if (item.CompareTo(parent) <= 0)
            {
                return;
            }
            Swap(item, parent);
        }
    }

    void SortDown(T item)
    {
        while (true)
        {
            int left = item.HeapIndex * 2 + 1;
            int right = left + 1;
            if (left >= count)
            {
                return;
            }
            // The higher child is chosen so that the one moved up also ranks at least as high as
            // its sibling.
            int child = right < count && items[right].CompareTo(items[left]) > 0 ? right : left;
            if (item.CompareTo(items[child]) >= 0)
            {
                return;
            }
            Swap(item, items[child]);
        }
    }

    void Swap(T a, T b)
    {
        items[a.HeapIndex] = b;
        items[b.HeapIndex] = a;
        int index = a.HeapIndex;
        a.HeapIndex = b.HeapIndex;
        b.HeapIndex = index;
    }
}
