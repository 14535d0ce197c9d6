/*
 * Declares a keyed item store with add, remove, per-key count, and paged reads.
 */
namespace Quavazo.Item
{
    public interface IItemsCache
    {
        void Add(object key, Item item);
        bool Remove(object key, Item item);
        int GetCount(object key);
        Item[] GetItems(object key, int startIndex, int count);
    }
}
