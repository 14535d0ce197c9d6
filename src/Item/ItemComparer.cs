/*
 * Comparers for sorting items. ItemComparer orders by ascending Item_ID. ComparerDesc orders by
 * descending Item_ID, and the price and dispose-time comparers derive from it, so equal keys fall
 * back to descending ID. The creation-time comparers add no code and order by ID alone.
 */
using System;
using System.Collections.Generic;

namespace Quavazo.Item
{
    public class ItemComparer : IComparer<Item>
    {
        /// <summary>
        /// Inherits ItemComparer.Compare unchanged: ascending ID.
        /// </summary>
        public class ComparerAsc : ItemComparer, IComparer<Item>
        {
        }

        public class ComparerDesc : IComparer<Item>
        {
            public virtual int Compare(Item x, Item y)
            {
                // Descending ID: y minus x is positive when x has the smaller ID, so x sorts after
                // y.
                return y.Item_ID - x.Item_ID;
            }
        }

        /// <summary>
        /// Has no creation-time logic; it sorts the same as ComparerAsc.
        /// </summary>
        public class CreationDateTimeComparerAsc : ComparerAsc, IComparer<Item>
        {
        }

        public class CreationDateTimeComparerDesc : ComparerDesc, IComparer<Item>
        {
        }

        /// <summary>
        /// Derives from ComparerDesc, so ties fall back to descending ID. For example, two items
        /// with the same dispose time and IDs 3 and 7 come out as 7, then 3.
        /// </summary>
        public class DisposeDateTimeComparerAsc : ComparerDesc, IComparer<Quavazo.Item.Item>
        {
            public override int Compare(Item x, Item y)
            {
                int result = x.Item_Dispose_DateTime.CompareTo(y.Item_Dispose_DateTime);
                if (result == 0)
                    result = base.Compare(x, y);
                return result;
            }
        }

        public class DisposeDateTimeComparerDesc : ComparerDesc, IComparer<Quavazo.Item.Item>
        {
            public override int Compare(Item x, Item y)
            {
                int result = y.Item_Dispose_DateTime.CompareTo(x.Item_Dispose_DateTime);
                if (result == 0)
                    result = base.Compare(x, y);
                return result;
            }
        }

        public class PriceComparerDesc : ComparerDesc, IComparer<Quavazo.Item.Item>
        {
            public override int Compare(Item x, Item y)
            {
                int result = y.Item_Price.CompareTo(x.Item_Price);
                if (result == 0)
                    result = base.Compare(x, y);
                return result;
            }
        }

        /// <summary>
        /// Ascending price, but equal prices are ordered by descending ID through the base.
        /// </summary>
        public class PriceComparerAsc : ComparerDesc, IComparer<Quavazo.Item.Item>
        {
            public override int Compare(Item x, Item y)
            {
                int result = x.Item_Price.CompareTo(y.Item_Price);
                if (result == 0)
                    result = base.Compare(x, y);
                return result;
            }
        }

        public virtual int Compare(Item x, Item y)
        {
            return x.Item_ID - y.Item_ID;
        }

        /// <summary>
        /// One shared instance that sorts by ascending ID.
        /// </summary>
        private static IComparer<Item> defaultComparer = new ItemComparer();

        public static IComparer<Item> DefaultComparer
        {
            get
            {
                return ItemComparer.defaultComparer;
            }
        }
    }
}
