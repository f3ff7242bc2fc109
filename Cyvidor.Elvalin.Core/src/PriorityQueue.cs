/*
 * Min-heap priority queue kept in a List. Index i has children 2i+1 and 2i+2 and parent (i-1)/2,
 * and no child has a smaller priority than its parent, so heap[0] holds a smallest priority.
 * Priorities compare with Comparer.Default. Enqueue appends and sifts up, and Dequeue moves the
 * last item to the root and sifts down, each in O(log n). Items with equal priorities come out in
 * no fixed order.
 */
using System;
using System.Collections.Generic;

namespace Elvalin.Veltanex.Core
{
    /// <summary>
    /// Элемент очереди с приоритетом
    /// </summary>
    public struct PriorityQueueItem<TValue, TPriority>
    {
        public TValue Value;
        public TPriority Priority;

        public PriorityQueueItem(TValue value, TPriority priority)
        {
            Value = value;
            Priority = priority;
        }
    }

    /// <summary>
    /// Очередь с приоритетом на двоичной куче: первым выходит элемент с наименьшим приоритетом
    /// </summary>
    public class PriorityQueue<TValue, TPriority>
    {
        private List<PriorityQueueItem<TValue, TPriority>> heap = new List<PriorityQueueItem<TValue, TPriority>>();
        private IComparer<TPriority> comparer = Comparer<TPriority>.Default;

        public Int32 Count
        {
            get { return heap.Count; }
        }

        public void Enqueue(TValue value, TPriority priority)
        {
            heap.Add(new PriorityQueueItem<TValue, TPriority>(value, priority));
            Int32 i = heap.Count - 1;
            // Sift up; e.g. priority 1 added at index 3 under parent index 1 with priority 5 swaps
            // to 1, then compares with the root at 0.
            while (i > 0 && Less(i, (i - 1) / 2))
            {
                Swap(i, (i - 1) / 2);
                i = (i - 1) / 2;
            }
        }

        public PriorityQueueItem<TValue, TPriority> Dequeue()
        {
            // The List indexer throws on an empty queue, so check Count before calling.
            PriorityQueueItem<TValue, TPriority> result = heap[0];
            // With one item left, it is copied onto itself, the removal empties the list, and the
            // loop ends at once.
            heap[0] = heap[heap.Count - 1];
            heap.RemoveAt(heap.Count - 1);
            Int32 i = 0;
            while (true)
            {
                Int32 smallest = i;
                Int32 left = 2 * i + 1;
                if (left < heap.Count && Less(left, smallest)) smallest = left;
                if (left + 1 < heap.Count && Less(left + 1, smallest)) smallest = left + 1;
                // Stops when neither child is smaller, which restores the heap order.
                if (smallest == i) break;
                Swap(i, smallest);
                i = smallest;
            }
            return result;
        }

        public void Clear()
        {
            heap.Clear();
        }

        private Boolean Less(Int32 a, Int32 b)
        {
            // Strictly less, so equal priorities are never swapped.
            return comparer.Compare(heap[a].Priority, heap[b].Priority) < 0;
        }

        private void Swap(Int32 a, Int32 b)
        {
            PriorityQueueItem<TValue, TPriority> item = heap[a];
            heap[a] = heap[b];
            heap[b] = item;
        }
    }
}
