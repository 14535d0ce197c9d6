using System.Collections.Generic;

namespace Quavazo.Item
{
    /// <summary>
    /// Lists of items under a key, each kept in the order of the comparer given to the
    /// constructor. ItemAdapter keeps one per comparer, keyed by category and region.
    /// </summary>
    public class SortingItems<T>
    {
        private readonly IComparer<Item> comparer;
        private readonly Dictionary<T, List<Item>> lists = new Dictionary<T, List<Item>>();

        public SortingItems(IComparer<Item> comparer)
        {
            this.comparer = comparer;
        }

        private List<Item> getList(T key)
        {
            List<Item> list;
            if (!lists.TryGetValue(key, out list))
            {
                list = new List<Item>();
                lists.Add(key, list);
            }
            return list;
        }

        /// <summary>
        /// Inserts the item at its place in the comparer's order.
        /// </summary>
        public void Add(T key, Item item)
        {
            lock (this)
            {
                List<Item> list = getList(key);
                int index = list.BinarySearch(item, comparer);
                if (index < 0) index = ~index;
                list.Insert(index, item);
            }
        }

        /// <summary>
        /// Appends the item; SortAll puts the lists in order afterwards.
        /// </summary>
        public void AddNotSort(T key, Item item)
        {
            lock (this)
            {
                getList(key).Add(item);
            }
        }

        public void SortAll()
        {
            lock (this)
            {
                foreach (List<Item> list in lists.Values)
                    list.Sort(comparer);
            }
        }

        /// <summary>
        /// Removes that item object, and says whether it was there.
        /// </summary>
        public bool Remove(T key, Item item)
        {
            lock (this)
            {
                List<Item> list;
                return lists.TryGetValue(key, out list) && list.Remove(item);
            }
        }

        public int GetCount(T key)
        {
            lock (this)
            {
                List<Item> list;
                return lists.TryGetValue(key, out list) ? list.Count : 0;
            }
        }

        /// <summary>
        /// Up to count items from startIndex; an empty array for an unknown key or a start past the
        /// end.
        /// </summary>
        public Item[] GetItems(T key, int startIndex, int count)
        {
            lock (this)
            {
                List<Item> list;
                if (!lists.TryGetValue(key, out list) || startIndex >= list.Count)
                    return new Item[0];
                if (count > list.Count - startIndex)
                    count = list.Count - startIndex;
                return list.GetRange(startIndex, count).ToArray();
            }
        }
    }
}
