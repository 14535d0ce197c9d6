/*
 * Keeps an in-memory tree of categories and saves its changes through stored procedures on a data
 * provider. It extends a base Tree and mostly wraps the base's lookup, insert and search calls
 * with casts to CategoryNode. Reload rebuilds the whole tree from one query: it places each row in
 * an array by its ID and attaches each node to its parent ID. A node is dropped, along with
 * everything under it, when its parent is missing or was itself dropped. The protected overrides
 * each run one procedure, check an output result flag, and on success copy the IDs and times the
 * procedure returns onto the node. Reload and getCategoryListOfUser both lock on the tree
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using Quavazo.Data;
using Quavazo.User;
using Quavazo.MonitorServices;
using Quavazo.ORM;

namespace Quavazo.Data
{
    public class CategoryTree : Tree
    {
        /// <summary>
        /// Returns the base's list as it is, typed as plain Tree.Node entries rather than cast to
        /// CategoryNode.
        /// </summary>
        public Tree.Node[] GetCategoryList()
        {
            return base.list;
        }

        /// <summary>
        /// The cast passes null through and throws InvalidCastException if the stored node is not a
        /// CategoryNode.
        /// </summary>
        public CategoryNode this[int id]
        {
            get
            {
                return (CategoryNode)this.getNode(id);
            }
        }

        /// <summary>
        /// Copies the base's most recent n nodes into a CategoryNode-typed array; an element of
        /// another node type makes the conversion throw.
        /// </summary>
        public CategoryNode[] GetLatestNodes(int n)
        {
            return (CategoryNode[])base.latestNodes(n).ToArray(typeof(CategoryNode));
        }

        /// <summary>
        /// Runs every category procedure; the constructor sets it once.
        /// </summary>
        private IDataProvider dataProvider;
        /// <summary>
        /// Looks up User objects by user ID, both when loading rows and after a successful add or
        /// activate.
        /// </summary>
        private Quavazo.User.UserAdapter ua;

        public CategoryTree(IDataProvider dataProvider, Quavazo.User.UserAdapter ua)
        {
            this.dataProvider = dataProvider;
            this.ua = ua;
        }

        /// <summary>
        /// Virtual so a subclass can step in before the base insert.
        /// </summary>
        public virtual InsertNodeResult InsertNode(CategoryNode node, CategoryNode parent, int userID)
        {
            return insertNode(node, parent, userID);
        }
        /// <summary>
        /// Uses `as`, so a base result that is not a CategoryNode[] array at runtime comes back as
        /// null instead of throwing.
        /// </summary>
        public CategoryNode[] SearchNodes(string name)
        {
            return base.searchNodes(name) as CategoryNode[];
        }

        /// <summary>
        /// count is filled by the base search; the root is returned through `as`, so a
        /// non-CategoryNode result becomes null.
        /// </summary>
        public CategoryNode SearchNodesRoot(string name, out int count)
        {
            return base.searchNodesRoot(name, out count) as CategoryNode;
        }

        /// <summary>
        /// Clearing and refilling happen inside one lock on this tree, so getCategoryListOfUser,
        /// which takes the same lock, never sees a half-built tree.
        /// </summary>
        public void Reload()
        {
            lock (this)
            {
                Clear();
                DataTable categories = new DataTable();
                IDataParameters param = dataProvider.PrepareCommandParamaters("P_Get_Categories");
                dataProvider.ExecuteCommand("P_Get_Categories", param, categories);

                // The array size comes from the ID in the last row, so rows must be sorted by
                // ascending Category_ID and there must be at least one row. For example, a last ID
                // of 40 gives 41 slots, and slot 0 stays unused.
                int[] FIDList = new int[(int)categories.Rows[categories.Rows.Count - 1]["Category_ID"] + 1];
                Node[] nodeArray = new Node[FIDList.Length];

                Node node;
                foreach (DataRow r in categories.Rows)
                {
                    // The internal constructor sets status, owner, times, type and flag directly
                    // from the row; the owner is resolved through the user adapter's indexer.
                    node = new CategoryNode(
                        (string)r["Category_Name"],
                        (bool)r["Category_Status"],
                        this.ua[(int)r["Category_User_ID"]],
                        (DateTime)r["Category_Creation_DateTime"],
                        (DateTime)r["Category_Empty_DateTime"],
                        (int)r["Category_Type"],
                        (int)r["Category_Flag"]
                    );
                    node.id = (int)r["Category_ID"];
                    // An ID with no row keeps a null node slot and a parent ID of 0.
                    FIDList[node.id] = (int)r["Category_FID"];
                    nodeArray[node.id] = node;
                }

                // The node with ID 1 is taken as the root and must exist.
                addNode(nodeArray[1]);
                // IDs are walked in ascending order, so a parent with a lower ID has already been
                // added or dropped. A dropped parent leaves a null slot, and every child under it
                // is then dropped too. A missing ID i has parent 0, and slot 0 is null, so the gap
                // is skipped by the same check.
                for (int i = 2; i < FIDList.Length; i++)
                {
                    if (nodeArray[FIDList[i]] == null)
                    {
                        nodeArray[i] = null;
                        continue;
                    }
                    nodeArray[i].parent = nodeArray[FIDList[i]];
                    // When the base refuses the node, its slot is cleared so that its descendants
                    // are discarded as well.
                    if (!addNode(nodeArray[i]))
                    {
                        nodeArray[i] = null;
                        continue;
                    }
                }

                // Called once on the root, after every node has been linked.
                nodeArray[1].CheckSubs();
            }
        }

        /// <summary>
        /// Takes the parent's ID from n.parent, so the node's parent must be set before this runs.
        /// </summary>
        protected override bool addNodeToDataProvider(Node node, int userID)
        {
            CategoryNode n = (CategoryNode)node;
            IDataParameters param = dataProvider.PrepareCommandParamaters("P_Add_Category");
            param["@P_Category_Name"] = n.name;
            param["@P_Category_FID"] = n.parent.id;
            param["@P_Category_User_ID"] = userID;
            param["@P_Category_Flag"] = n.flag;
            // Preset to false, so the check below reads failure if the call throws before it sets
            // the value.
            param["@P_Result"] = false;
            try
            {
                dataProvider.ExecuteCommand("P_Add_Category", param);
            }
            catch (Exception e)
            {
                // The exception is swallowed after its stack trace is logged, and flow goes on to
                // the result check.
                Monitor.Trace(TraceLevel.Error, this, e.StackTrace);
            }
            if (!(bool)param["@P_Result"])
            {
                Monitor.Trace(TraceLevel.Warning, this, "Add category failed, name:{0},FID:{1}", n.name, n.parent.id);
                return false;
            }
            // On success the node takes the acting user, the ID made by the database and its
            // creation time; the empty time starts equal to the creation time.
            n.user = ua[userID];
            n.id = (int)param["@P_Category_ID"];
            n.CreationTime = (DateTime)param["@P_Category_Creation_DateTime"];
            n.EmptyTime = n.CreationTime;
            Monitor.Trace(TraceLevel.Verbose, this, "Add category successed, name:{0},FID:{1}, ID:{2}", n.name, n.parent.id, n.id);
            return true;
        }

        /// <summary>
        /// Activation keeps the node's ID but resets its owner and both times from the procedure's
        /// output.
        /// </summary>
        protected override bool activeNodeToDataProvider(Node node, int userID)
        {
            CategoryNode n = (CategoryNode)node;
            IDataParameters param = dataProvider.PrepareCommandParamaters("P_Active_Category");
            param["@P_Category_ID"] = n.id;
            param["@P_Category_User_ID"] = userID;
            // Preset to false so that a call that throws counts as a failure.
            param["@P_Result"] = false;
            try
            {
                dataProvider.ExecuteCommand("P_Active_Category", param);
            }
            catch (Exception e)
            {
                Monitor.Trace(TraceLevel.Error, this, e.StackTrace);
            }
            if (!(bool)param["@P_Result"])
            {
                Monitor.Trace(TraceLevel.Warning, this, "Active category failed, name:{0},ID:{1}", n.name, n.id);
                return false;
            }
            n.user = ua[userID];
            n.CreationTime = (DateTime)param["@P_Category_Creation_DateTime"];
            n.EmptyTime = n.CreationTime;
            Monitor.Trace(TraceLevel.Verbose, this, "Active category successed, name:{0},ID:{1}", n.name, n.id);
            return true;
        }

        /// <summary>
        /// Only the result flag is read; the node's fields are not changed on either outcome.
        /// </summary>
        protected override bool inactiveNodeToDataProvider(Node node)
        {
            CategoryNode n = (CategoryNode)node;
            IDataParameters param = dataProvider.PrepareCommandParamaters("P_InActive_Category");
            param["@P_Category_ID"] = n.id;
            param["@P_Result"] = false;
            try
            {
                dataProvider.ExecuteCommand("P_InActive_Category", param);
            }
            catch (Exception e)
            {
                Monitor.Trace(TraceLevel.Error, this, e.StackTrace);
            }
            if (!(bool)param["@P_Result"])
            {
                Monitor.Trace(TraceLevel.Warning, this, "InActive category failed, name:{0},ID:{1}", n.name, n.id);
                return false;
            }
            Monitor.Trace(TraceLevel.Verbose, this, "InActive category successed, name:{0},ID:{1}", n.name, n.id);
            return true;
        }

        /// <summary>
        /// Sends both the node type and the empty time, so a caller must set EmptyTime before the
        /// base calls this; nothing is read back.
        /// </summary>
        protected override bool updateNodeTypeToDataProvider(Node node)
        {
            CategoryNode n = (CategoryNode)node;
            IDataParameters param = dataProvider.PrepareCommandParamaters("P_Update_Category_Type");
            param["@P_Category_ID"] = n.id;
            param["@P_Category_Type"] = n.nodeType;
            param["@P_Category_Empty_DateTime"] = n.EmptyTime;
            param["@P_Result"] = false;
            try
            {
                dataProvider.ExecuteCommand("P_Update_Category_Type", param);
            }
            catch (Exception e)
            {
                Monitor.Trace(TraceLevel.Error, this, e.StackTrace);
            }
            if (!(bool)param["@P_Result"])
            {
                Monitor.Trace(TraceLevel.Warning, this, "Update category type failed, name:{0},ID:{1}", n.name, n.id);
                return false;
            }
            Monitor.Trace(TraceLevel.Verbose, this, "Update Category Type successed, name:{0},ID:{1}", n.name, n.id);
            return true;
        }

        /// <summary>
        /// Category-specific node that adds one flag bit and wrappers typed as CategoryNode.
        /// </summary>
        public sealed class CategoryNode : Node
        {
            /// <summary>
            /// Bit 0 of flag. For example, flag 3 gives 3 &amp; 1 = 1, so the price is hidden; flag
            /// 2 gives 0, so it is shown.
            /// </summary>
            public const int MaskHidePrice = 0x00000001;

            public bool IsHidePrice
            {
                get
                {
                    return ((flag & MaskHidePrice) != 0);
                }
            }

            /// <summary>
            /// Passes the bit and the recursive choice straight to the base SetFlag.
            /// </summary>
            public void SetHidePrice(bool value, bool recursive)
            {
                SetFlag(MaskHidePrice, value, recursive);
            }

            public CategoryNode(string name)
                : base(name)
            {
            }

            /// <summary>
            /// Internal, so only this assembly (Reload) can create nodes with a stored state.
            /// </summary>
            internal CategoryNode(string name, bool isActive, Quavazo.User.User user, DateTime creationTime, DateTime emptyTime, int nodeType, int flag)
                : base(name, isActive, user, creationTime, emptyTime, nodeType, flag)
            {
            }

            public CategoryNode this[string name]
            {
                get
                {
                    return (CategoryNode)getNode(name);
                }
            }

            /// <summary>
            /// These wrappers use direct casts, so they throw InvalidCastException if the base
            /// returns an array whose runtime type is not CategoryNode[].
            /// </summary>
            public CategoryNode[] GetNodes()
            {
                return (CategoryNode[])getNodes();
            }
            public CategoryNode[] GetNodes(bool includeInactive)
            {
                return (CategoryNode[])getNodes(includeInactive);
            }

            /// <summary>
            /// Does the same as GetNodes(false).
            /// </summary>
            public CategoryNode[] GetActiveNodes()
            {
                return (CategoryNode[])getNodes(false);
            }

            public CategoryNode[] GetAllNodes()
            {
                return (CategoryNode[])getAllNodes();
            }
            public CategoryNode[] GetAllNodes(bool includeInactive)
            {
                return (CategoryNode[])getAllNodes(includeInactive);
            }

            public CategoryNode[] GetPath()
            {
                return (CategoryNode[])getPath();
            }
            public CategoryNode[] GetPath(CategoryNode newRoot)
            {
                return (CategoryNode[])getPath(newRoot);
            }

            /// <summary>
            /// Copies the stored state, ID and parent; the parent is shared by reference, not
            /// cloned.
            /// </summary>
            public override object Clone()
            {
                CategoryNode result = new CategoryNode(Name, isActive, user, CreationTime, EmptyTime, nodeType, flag);
                result.id = id;
                result.parent = parent;
                return result;
            }
        }

        /// <summary>
        /// The procedure returns only IDs; each one is resolved against the tree in memory, so
        /// Reload must have loaded the tree first.
        /// </summary>
        public CategoryNode[] getCategoryListOfUser(int uid, int num)
        {
            lock (this)
            {
                System.Collections.Generic.List<CategoryNode> nodes = new System.Collections.Generic.List<CategoryNode>();
                DataTable categories = new DataTable();
                IDataParameters param = dataProvider.PrepareCommandParamaters("P_Get_User_Categories");
                param["@P_User_ID"] = uid;
                param["@P_Category_Num"] = num;
                dataProvider.ExecuteCommand("P_Get_User_Categories", param, categories);
                foreach (DataRow r in categories.Rows)
                {
                    nodes.Add(this[(int)r["Category_ID"]]);
                }
                return nodes.ToArray();
            }
        }
    }
}
