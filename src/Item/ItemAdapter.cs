using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using Quavazo.Data;

using Quavazo.MonitorServices;
using static Quavazo.Data.CategoryTree;
using static Quavazo.Data.RegionTree;
using System.Collections;

namespace Quavazo.Item
{
    /// <summary>
    /// ItemAdapter provide interface to operate items such as sorting, query etc. Meantime
    /// all item are selected from database and cached in this class, query item in the memory
    /// is more efficiency than query database.
    /// </summary>
    public class ItemAdapter:Quavazo.Data.IDataAdapter
    {
        /// <summary>
        /// A struct composed of CategoryID and RegionID.
        /// It is used as key of a Dictionary of which value is SortingItems.
        /// </summary>
        public struct CIDRID
        {
            public int cid;
            public int rid;

            public CIDRID(int cid,int rid)
            {
                this.cid = cid;
                this.rid = rid;
            }
        }

        /// <summary>
        /// SortTypes is used by ItemAdapter sorting method, Local method will 
        /// according to local item count, Global method will according to 
        /// global item count, and General method will according to both local
        /// and global count.
        /// </summary>
        public enum SortTypes { Local, Global, General }

        /// <summary>
        /// data provider, used to query database,Note,this property is shared
        /// in every thread, so, just for ItemAdapter's thread. :(
        /// </summary>
        IDataProvider idp = null;

        /// <summary>
        /// An array of SortingItems with CIDRID key type, one for each comparer. The key represents
        /// categoryID and regionID pair, so that all items of a category in a regeion can be cached
        /// in each SortingItems which is like a list buffer, meantime this list is sorted constantly
        /// according all item value. SortingItems provdie add and remove item to the buffer and keep
        /// ordering, and GetItems mothod to get items by index.
        /// </summary>
        private SortingItems<CIDRID>[] sics;

        /// <summary>
        /// Get an item by item id from the cache, or from database if it is not cached.
        /// </summary>
        /// <param name="item_ID"></param>
        /// <returns></returns>
        public Item this[int item_ID]
        {
            get
            {
                lock (this)
                {
                    if (items.ContainsKey(item_ID))
                        return items[item_ID];

                    // A database hit builds a new Item that is never put in the cache. Repeated
                    // lookups of an uncached ID therefore query again and return separate objects.
                    Item item = new Item();
                    IDataParameters para = idp.PrepareCommandParamaters("P_Get_Item_Detail");
                    para["@P_Item_ID"] = item_ID;
                    item.Item_ID = item_ID;
                    this.idp.ExecuteCommand("P_Get_Item_Detail", para);
                    // Returns null when the procedure reports failure.
                    if (!(bool)para["@P_Result"])
                    {
                        Monitor.Trace(TraceLevel.Warning, this, "Get Item by index from db fail {0} : {1}", item_ID, (string)para["@P_Message"]);
                        return null;
                    }
                    item.Item_Name = (string)para["@P_Item_Name"];
                    item.Item_Des = (string)para["@P_Item_Des"];
                    item.Item_Image = (string)para["@P_Item_Image"];
                    item.Item_Hit_Number = (int)para["@P_Item_Hit_Number"];
                    item.Item_Price = (decimal)para["@P_Item_Price"];
                    item.Item_Number = (int)para["@P_Item_Number"];
                    item.Item_User_ID = (int)para["@P_Item_User_ID"];
                    item.Item_User_Flag = (int)para["@P_Item_User_Flag"];
                    item.Item_Region_ID = (int)para["@P_Item_Region_ID"];
                    item.Item_Category_ID = (int)para["@P_Item_Category_ID"];
                    item.Item_Creation_DateTime = (DateTime)para["@P_Item_Creation_DateTime"];
                    item.Item_Dispose_DateTime = (DateTime)para["@P_Item_Dispose_DateTime"];
                    item.Item_Status = (bool)para["@P_Item_Status"];
                    return item;
                }
            }
        }

        /// <summary>
        /// All items indexed by item id.
        /// </summary>
        private Dictionary<int, Item> items = new Dictionary<int, Item>();

        /// <summary>
        /// ItemAdapter constructor.
        /// </summary>
        /// <param name="DataProvider"></param>
        /// <param name="comparers"></param>
        public ItemAdapter(IDataProvider DataProvider, params IComparer<Item>[] comparers)
        {
            // Slot 0 always holds the dispose-date comparer, and the caller's comparers follow
            // from slot 1. So a comparerID passed to GetItems is one more than that comparer's
            // position in the params list.
            sics = new SortingItems<CIDRID>[comparers.Length + 1];
            sics[0] = new SortingItems<CIDRID>(new ItemComparer.DisposeDateTimeComparerAsc());
            for (int i = comparers.Length - 1; i >= 0; i--)
                sics[i + 1] = new SortingItems<CIDRID>(comparers[i]);

            // With a null provider idp stays null, and initialize then fails on its first call
            // through it.
            if (DataProvider != null)
                this.idp = DataProvider;

            GlobalCategoryNodeEvaluater = new CategoryNodeEvaluateHandler(GlobalCategoryNodeEvaluate);
            LocalCategoryNodeEvaluater = new CategoryNodeEvaluateHandler(LocalCategoryNodeEvaluate);
            GlobalRegionNodeEvaluater = new RegionNodeEvaluateHandler(GlobalRegionNodeEvaluate);
            LocalRegionNodeEvaluater = new RegionNodeEvaluateHandler(LocalRegionNodeEvaluate);

            // Must run last, because loading the items needs every SortingItems slot already
            // filled.
            initialize();
        }

        /// <summary>
        /// A delegate to evaluate local RegionNode . Local means that only for specific category.
        /// </summary>
        public readonly RegionNodeEvaluateHandler LocalRegionNodeEvaluater;

        /// <summary>
        /// A delegate to evaluate global RegionNode. Global means that for all category.
        /// </summary>
        public readonly RegionNodeEvaluateHandler GlobalRegionNodeEvaluater;
        #region evaluators
        /// <summary>
        /// A delegate to evaluate local CategoryNode . Local means that only for specific region.
        /// </summary>
        public readonly CategoryNodeEvaluateHandler LocalCategoryNodeEvaluater;

        /// <summary>
        /// A delegate to evaluate global CategoryNode. Global means that for all region.
        /// </summary>
        public readonly CategoryNodeEvaluateHandler GlobalCategoryNodeEvaluater;

        private int LocalRegionNodeEvaluate(RegionTree.RegionNode node, int categoryID)
        {
            // Counts come from sics[0]. Every item is added to every SortingItems, so any of them
            // would give the same count.
            return sics[0].GetCount(new CIDRID(categoryID, node.ID));
        }

        private int GlobalRegionNodeEvaluate(RegionTree.RegionNode node, int categoryID)
        {
            // Always reads the bucket for category 1 and this region, whatever categoryID is
            // passed.
            return sics[0].GetCount(new CIDRID(1, node.ID));
        }

        private int LocalCategoryNodeEvaluate(CategoryNode node, int regionID)
        {
            return sics[0].GetCount(new CIDRID(node.ID, regionID));
        }

        private int GlobalCategoryNodeEvaluate(CategoryNode node, int regionID)
        {
            // Always reads the bucket for this category and region 1, whatever regionID is passed.
            return sics[0].GetCount(new CIDRID(node.ID, 1));
        }    
        #endregion

        #region Sorter
        /// <summary>
        /// Array.Sort orders keys ascending, so the count is negated to put the busiest node first.
        /// The added fraction lies in (0, 1] and only breaks ties: local 5, global 9 gives -4.9 and
        /// local 5, global 1 gives -4.5, so the first node ranks ahead.
        /// </summary>
        private double LocalCategoryNodeSorter(CategoryNode node, int regionID)
        {
            return -LocalCategoryNodeEvaluate(node, regionID) + 1.0 / (GlobalCategoryNodeEvaluate(node, regionID) + 1);
        }

        private double GlobalCategoryNodeSorter(CategoryNode node, int regionID)
        {
            return -GlobalCategoryNodeEvaluate(node, regionID) + 1.0 / (LocalCategoryNodeEvaluate(node, regionID) + 1);
        }

        private double GeneralCategoryNodeSorter(CategoryNode node, int regionID)
        {
            // The product of local and global counts is the main key, with the same fraction for
            // ties. Local 2, global 10 gives -20 + 1/11, which ranks ahead of local 4, global 4 at
            // -16 + 0.2.
            return -LocalCategoryNodeEvaluate(node, regionID) *
                    GlobalCategoryNodeEvaluate(node, regionID) +
                   1.0 / (GlobalCategoryNodeEvaluate(node, regionID) + 1);

        }

        private double LocalRegionNodeSorter(RegionNode node, int categoryID)
        {
            return -LocalRegionNodeEvaluate(node, categoryID) + 1.0 / (GlobalRegionNodeEvaluate(node, categoryID) + 1);
        }

        private double GlobalRegionNodeSorter(RegionNode node, int categoryID)
        {
            return -GlobalRegionNodeEvaluate(node, categoryID) + 1.0 / (LocalRegionNodeEvaluate(node, categoryID) + 1);
        }

        private double GeneralRegionNodeSorter(RegionNode node, int categoryID)
        {
            return -LocalRegionNodeEvaluate(node, categoryID) *
                    GlobalRegionNodeEvaluate(node, categoryID) +
                   1.0 / (GlobalRegionNodeEvaluate(node, categoryID) + 1); ;
        }

        /// <summary>
        /// Sorting CategoryNodes according to some SortTypes.
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="regionID"></param>
        /// <param name="sortType"></param>
        /// <returns></returns>
        public CategoryNode[] SortCategoryNodes(CategoryNode[] nodes, int regionID, SortTypes sortType)
        {
            double[] keys = new double[nodes.Length];
            switch (sortType)
            {
                case SortTypes.Local:
                    for (int i = nodes.Length - 1; i >= 0; i--)
                        keys[i] = LocalCategoryNodeSorter(nodes[i], regionID);
                    break;

                case SortTypes.Global:
                    for (int i = nodes.Length - 1; i >= 0; i--)
                        keys[i] = GlobalCategoryNodeSorter(nodes[i], regionID);
                    break;

                case SortTypes.General:
                    for (int i = nodes.Length - 1; i >= 0; i--)
                        keys[i] = GeneralCategoryNodeSorter(nodes[i], regionID);
                    break;
            }
            // Sorts the caller's array in place and returns that same array. Array.Sort is not
            // stable, so nodes with equal keys may come back in any order.
            Array.Sort(keys,nodes);
            return nodes;
        }

        /// <summary>
        /// Sorting ReginNodes according to some SortTypes.
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="categoryID"></param>
        /// <param name="sortType"></param>
        /// <returns></returns>
        public RegionTree.RegionNode[] SortRegionNodes(RegionTree.RegionNode[] nodes, int categoryID, SortTypes sortType)
        {
            double[] keys = new double[nodes.Length];
            switch (sortType)
            {
                case SortTypes.Local:
                    for (int i = nodes.Length - 1; i >= 0; i--)
                        keys[i] = LocalRegionNodeSorter(nodes[i], categoryID);
                    break;

                case SortTypes.Global:
                    for (int i = nodes.Length - 1; i >= 0; i--)
                        keys[i] = GlobalRegionNodeSorter(nodes[i], categoryID);
                    break;

                case SortTypes.General:
                    for (int i = nodes.Length - 1; i >= 0; i--)
                        keys[i] = GeneralRegionNodeSorter(nodes[i], categoryID);
                    break;
            }
            Array.Sort(keys, nodes);
            return nodes;
        }
        #endregion


        /// <summary>
        /// Remove item using database sp
        /// </summary>
        /// <param name="item"></param>
        private void removeDB(Item item)
        {
            IDataParameters para = idp.PrepareCommandParamaters("P_InActive_Item");
            para["@P_Item_ID"] = item.Item_ID;
            this.idp.ExecuteCommand("P_InActive_Item", para);

            if (!(bool)para["@P_Result"])
            {
                Monitor.Trace(TraceLevel.Info, this, "Remove Item failed in DB. {0}",item.Item_ID);
                return;
            }
            Monitor.Trace(TraceLevel.Verbose, this, "Remove Item successed in DB. {0}",item.Item_ID,item.Item_Name);

        }

        /// <summary>
        /// remove item from database and memory cache.
        /// </summary>
        /// <param name="item"></param>
        public void Remove(Item item)
        {
            if (item == null) return;

            lock (this)
            {
                CategoryNode node1 = Core.CategoryTree[item.Item_Category_ID];
                RegionTree.RegionNode node2 = Core.RegionTree[item.Item_Region_ID];
                if (node1 != null && node2 != null)
                {
                    CategoryNode[] cs = node1.GetPath();
                    RegionTree.RegionNode[] rs = node2.GetPath();
                    // Walks the same path pairs as addItem, so each bucket the item was added to
                    // is visited.
                    foreach (SortingItems<CIDRID> si in sics)
                    {
                        foreach (CategoryNode c in cs)
                        {
                            foreach (RegionNode r in rs)
                            {
                                if (si.Remove(new CIDRID(c.id, r.id), item))
                                    Monitor.Trace(TraceLevel.Verbose, GetType().ToString(), "Item removed in cache : {0}", item.Item_ID);
                                else
                                    Monitor.Trace(TraceLevel.Info, GetType().ToString(), "Item can't removed cache : {0}", item.Item_ID);
                            }
                        }
                    }
                }
                // The database row is deactivated even when the category or region node no longer
                // exists, in which case the cache buckets are left untouched.
                removeDB(item);

                if (items.ContainsKey(item.Item_ID))
                    items.Remove(item.Item_ID);
            }
        }

        /// <summary>
        /// Add item to caching.
        /// </summary>
        /// <param name="item"></param>
        private void addItem(Item item)
        {
            // A duplicate ID leaves the cached instance, the trees and every bucket untouched.
            if (items.ContainsKey(item.Item_ID))
            {
                Monitor.Trace(TraceLevel.Warning, this, "item {0} exist before, be careful.", item.Item_ID);
                return;
            }

            // Both nodes must exist in the trees, because GetPath is called on the lookups without
            // a null check. In PostItem this runs after the database insert has already succeeded.
            CategoryNode[] cs = Core.CategoryTree[item.Item_Category_ID].GetPath();
            RegionTree.RegionNode[] rs = Core.RegionTree[item.Item_Region_ID].GetPath();

            // Every node on both paths is updated, not only the item's own category and region.
            foreach (CategoryNode node1 in cs)
            {
                node1.EmptyTime = node1.CreationTime;
                Core.CategoryTree.UpdateNodeType(node1);
            }

            foreach (RegionNode node2 in rs)
            {
                node2.EmptyTime = node2.CreationTime;
                Core.RegionTree.UpdateNodeType(node2);
            }

            // The item goes into every pair of a category on its path and a region on its path. A
            // parent's bucket therefore also counts items posted under its descendants. Paths of 3
            // categories and 2 regions give 6 buckets in each SortingItems.
            foreach (SortingItems<CIDRID> si in sics)
            {
                foreach (CategoryNode c in cs)
                {
                    foreach (RegionNode r in rs)
                        si.Add(new CIDRID(c.id, r.id), item);
                }
            }

            items[item.Item_ID] = item;
        }

        /// <summary>
        /// PostItem to database and caching.
        /// </summary>
        /// <param name="item"></param>
        public bool PostItem(Item item)
        {
            lock (this)
            {
                IDataParameters para = idp.PrepareCommandParamaters("P_Post_Item");
                para["@P_Item_Name"] = item.Item_Name;
                para["@P_Item_Des"] = item.Item_Des;
                para["@P_Item_Image"] = item.Item_Image;
                para["@P_Item_Number"] = item.Item_Number;
                para["@P_Item_Price"] = item.Item_Price;
                para["@P_Item_Style"] = item.Item_Style;
                para["@P_Item_Type"] = item.Item_Type;
                // Item_User must be set, or this line throws.
                para["@P_Item_User_ID"] = item.Item_User.User_ID;
                para["@P_Category_ID"] = item.Item_Category_ID;
                para["@P_Region_ID"] = item.Item_Region_ID;
                para["@P_Item_IP"] = item.Item_IP;
                para["@P_Item_User_Flag"] = item.Item_User_Flag;

                para["@P_Item_Map_X"] = item.Item_Map_X;
                para["@P_Item_Map_Y"] = item.Item_Map_Y;
                para["@P_Item_Map_Scale"] = item.Item_Map_Scale;
                para["@P_Item_Map_Flag"] = item.Item_Map_Flag;

                para["@P_Item_Creation_DateTime"] = item.Item_Creation_DateTime;
                para["@P_Item_Dispose_DateTime"] = item.Item_Dispose_DateTime;

                this.idp.ExecuteCommand("P_Post_Item", para);
                // On failure the item keeps its old ID and is not cached.
                if (!(bool)para["@P_Result"])
                {
                    Monitor.Trace(TraceLevel.Warning, this, "Post Item Fail {0} user id {1} ", item.Item_Name, item.Item_User.User_ID);
                    return false;
                }
                // The database assigns the ID and both dates, overwriting what the caller set.
                // They are read back before addItem so that the dispose-date order uses the stored
                // values.
                item.Item_ID = (int)para["@P_Item_ID"];
                item.Item_Creation_DateTime = (DateTime)para["@P_Item_Creation_DateTime"];
                item.Item_Dispose_DateTime = (DateTime)para["@P_Item_Dispose_DateTime"];

                // Score and item count change only on the in-memory user object here.
                item.Item_User.User_Score += 10;
                item.Item_User.User_Item_Number += 1;

                addItem(item);

                Monitor.Trace(TraceLevel.Warning, this, "Item {0}:{1} Posted by user {2}:{3}  at {4} {5}",
                    item.Item_ID, item.Item_Name, item.Item_User.User_ID, item.Item_User.User_Name,
                    Core.RegionTree[item.Item_Region_ID].name, Core.CategoryTree[item.Item_Category_ID].name);

                return true;

            }
        }

        /// <summary>
        /// get all item from database and caching.
        /// </summary>
        private void initialize()
        {
            lock (this)
            {

                IDataParameters para = idp.PrepareCommandParamaters("P_Get_Items");

                DataTable d = new DataTable();
                this.idp.ExecuteCommand("P_Get_Items", para, d);
                // On failure the cache stays empty and the constructor still returns normally.
                if (!(bool)para["@P_Result"])
                {
                    Monitor.Trace(TraceLevel.Error, this, "Initialize ItemAdapter Error!");
                }
                else
                {
                    ArrayList al = new ArrayList();  //container to store oudated node.

                    // find all node
                    foreach (DataRow row in d.Rows)
                    {
                        Item item = new Item();
                        item.Item_ID = (int)row["Item_ID"];
                        item.Item_Category_ID = (int)row["Item_Category_ID"];
                        item.Item_Region_ID = (int)row["Item_Region_ID"];
                        item.Item_Name = (string)row["Item_Name"];

                        // region or category become outdate.
                        if (Core.CategoryTree[item.Item_Category_ID] == null ||
                            Core.RegionTree[item.Item_Region_ID] == null ||
                            Core.CategoryTree[item.Item_Category_ID].isActive == false ||
                            Core.RegionTree[item.Item_Region_ID].isActive == false)
                            al.Add(item);
                        else
                        {
                            item.Item_Number = (int)row["Item_Number"];
                            item.Item_Hit_Number = (int)row["Item_Hit_Number"];
                            item.Item_Creation_DateTime = (DateTime)row["Item_Creation_DateTime"];
                            item.Item_Dispose_DateTime = (DateTime)row["Item_Dispose_DateTime"];
                            item.Item_Des = (string)row["Item_Des"];
                            item.Item_Image = (string)row["Item_Image"];
                            item.Item_User_ID = (int)row["Item_User_ID"];
                            item.Item_Price = (decimal)row["Item_Price"];
                            item.Item_Status = (bool)row["Item_Status"];

                            item.Item_Map_X = (int)row["Item_Map_X"];
                            item.Item_Map_Y = (int)row["Item_Map_Y"];
                            item.Item_Map_Scale = (int)row["Item_Map_Scale"];
                            item.Item_Map_Flag = (bool)row["Item_Map_Flag"];

                            CategoryNode[] cPath = Core.CategoryTree[item.Item_Category_ID].GetPath();
                            RegionTree.RegionNode[] rPath = Core.RegionTree[item.Item_Region_ID].GetPath();

                            // If rows repeat an ID, the first row wins and later ones are logged
                            // and skipped.
                            if (items.ContainsKey(item.Item_ID) == false)
                                items.Add(item.Item_ID, item);
                            else
                            {
                                Monitor.Trace(TraceLevel.Info, this, "duplicate node id={0}", item.Item_ID);
                                continue;
                            }
                            foreach (SortingItems<CIDRID> si in sics)
                            {
                                foreach (CategoryNode c in cPath)
                                {
                                    foreach (RegionNode r in rPath)
                                    {
                                        // Rows are appended unsorted, and each SortingItems is
                                        // sorted once after the loop instead of on every insert.
                                        si.AddNotSort(new CIDRID(c.ID, r.id), item);
                                    }
                                }
                            }
                        }

                    }
                    foreach (SortingItems<CIDRID> si in sics)
                    {
                        si.SortAll();
                    }
                }
            }
        }

        /// <summary>
        /// Update item hit, but just update database
        /// </summary>
        /// <param name="item"></param>
        public bool UpdateItemHit(Item item)
        {
            if (item == null) return false;
            // Folds the day's hits into the total and zeroes the day counter under the item's
            // lock, so a second call adds no hits twice. Example: total 40 and day 7 become total
            // 47 and day 0.
            lock (item)
            {
                item.Item_Hit_Number += item.item_Day_Hit_Number;
                item.item_Day_Hit_Number = 0;
            }

            lock (this)
            {
                IDataParameters para = idp.PrepareCommandParamaters("P_Update_Item_Hit");
                para["@P_Item_ID"] = item.Item_ID;
                para["@P_Item_Hit_Number"] = item.Item_Hit_Number;
                this.idp.ExecuteCommand("P_Update_Item_Hit", para);
                // On failure the in-memory total already includes the day's hits and the day
                // counter stays zero. The cached sort order is never touched here.
                if (!(bool)para["@P_Result"])
                {
                    Monitor.Trace(TraceLevel.Warning, this, "Update Item Hit {0} user id {1} ", item.Item_ID, item.Item_Hit_Number);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Get items by some category, region and comparerID.
        /// Count is the number of items to retrieve.
        /// </summary>
        /// <param name="categoryID"></param>
        /// <param name="regionID"></param>
        /// <param name="startIndex"></param>
        /// <param name="count"></param>
        /// <param name="comparerID"></param>
        /// <returns></returns>
        public Item[] GetItems(int categoryID, int regionID, int startIndex, int count, int comparerID)
        {
            // comparerID must be in 0..number of comparers, or the array index throws.
            return sics[comparerID].GetItems(new CIDRID(categoryID, regionID), startIndex, count);
        }

        /// <summary>
        /// Get items by some category, region. Count is the number of items to retrieve.
        /// Note this method ordered by item outdate time desc.
        /// </summary>
        /// <param name="categoryID"></param>
        /// <param name="regionID"></param>
        /// <param name="startIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public Item[] GetItems(int categoryID, int regionID, int startIndex, int count)
        {
            return sics[0].GetItems(new CIDRID(categoryID, regionID), startIndex, count);
        }

        /// <summary>
        /// Get all items of a region.
        /// </summary>
        /// <param name="categoryID"></param>
        /// <param name="regionID"></param>
        /// <returns></returns>
        public Item[] GetItems(int categoryID, int regionID)
        {
            // A count of Int32.MaxValue asks for every item in the bucket, in sics[0] order.
            return sics[0].GetItems(new CIDRID(categoryID, regionID), 0, Int32.MaxValue);
        }

        public ICollection<Item> GetAllItems()
        {
            // A copy taken under the lock, so items posted or removed later leave it unchanged.
            lock (this)
            {
                return new List<Item>(this.items.Values);
            }
        }


        public int GetItemsCount(int categoryID, int regionID)
        {
            return sics[0].GetCount(new CIDRID(categoryID, regionID));
        }
        /// <summary>
        /// Get the items of a specific user.
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public DataTable GetUserItems(int uid)
        {
            IDataParameters para = idp.PrepareCommandParamaters("P_Get_User_Items");
            para["@P_User_ID"] = uid;
            para["@P_Item_Num"] = DBNull.Value;
            DataTable d = new DataTable();
            this.idp.ExecuteCommand("P_Get_User_Items", para, d);
            // Returns null on failure. Zero rows give an empty table.
            if (!(bool)para["@P_Result"])
            {
                Monitor.Trace(TraceLevel.Warning, this, "Get User Items fail {0} : {1}", uid, (string)para["@P_Message"]);
                return null;
            }
            return d;
        }
        public Item[] GetUserItemArray(int uid, int item_num)
        {
            int n = 0;

            Item item;

            IDataParameters para = idp.PrepareCommandParamaters("P_Get_User_Items");
            para["@P_User_ID"] = uid;
            para["@P_Item_Num"] = item_num;
            DataTable d = new DataTable();
            this.idp.ExecuteCommand("P_Get_User_Items", para, d);
            if (!(bool)para["@P_Result"])
            {
                Monitor.Trace(TraceLevel.Warning, this, "Get User Items fail {0} : {1}", uid, (string)para["@P_Message"]);
                return null;
            }


            // The array is sized to the row count, so zero rows give an empty array, while a
            // failure gives null. These items are not cached.
            Item[] items = new Item[d.Rows.Count];
            foreach (DataRow row in d.Rows)
            {
                item = new Item();
                item.Item_Number = (int)row["Item_Number"];
                item.Item_Des = (string)row["Item_Des"];
                item.Item_ID = (int)row["Item_ID"];
                item.Item_Creation_DateTime = (DateTime)row["Item_Creation_DateTime"];
                item.Item_Dispose_DateTime = (DateTime)row["Item_Dispose_DateTime"];
                item.Item_Category_ID = (int)row["Item_Category_ID"];
                item.Item_Region_ID = (int)row["Item_Region_ID"];
                item.Item_Image = (string)row["Item_Image"];
                item.Item_Name = (string)row["Item_Name"];
                item.Item_User_ID = (int)row["Item_User_ID"];
                item.Item_Price = (decimal)row["Item_Price"];
                item.Item_Status = (bool)row["Item_Status"];
                items[n++] = item;
            }
            return items;
        }

        public void Dispose()
        {
            // Disposes the provider itself, which may be the one set through DataProvider.
            idp.Dispose();
        }

        public IDataProvider DataProvider
        {
            get
            {
                return idp;
            }
            set
            {
                // Replaces the provider for every later call, without taking the lock.
                idp = value;
            }
        }
    }
}
