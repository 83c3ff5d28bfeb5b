using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MileLio.Server.BL
{
    /// <summary>
    /// Every way of taking size items out of the given ones, without repetition and ignoring order,
    /// each as an array in the items' order. For example A, B, C taken 2 at a time give AB, AC, BC.
    /// </summary>
    internal class Combinations<T> : IEnumerable<T[]>
    {
        private readonly List<T> items;
        private readonly int size;

        internal Combinations(IEnumerable<T> items, int size)
        {
            this.items = items.ToList();
            this.size = size;
        }

        public IEnumerator<T[]> GetEnumerator()
        {
            if (size < 0 || size > items.Count)
                yield break;

            // indexes holds the positions taken, always increasing; the last one that can still
            // move right moves, and the ones after it follow it.
            int[] indexes = Enumerable.Range(0, size).ToArray();
            while (true)
            {
                yield return indexes.Select(i => items[i]).ToArray();

                int pos = size - 1;
                while (pos >= 0 && indexes[pos] == items.Count - size + pos)
                    pos--;
                if (pos < 0)
                    yield break;

                indexes[pos]++;
                for (int i = pos + 1; i < size; i++)
                    indexes[i] = indexes[i - 1] + 1;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
