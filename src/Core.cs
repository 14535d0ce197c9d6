/*
 * Static access point holding the shared item, category, region and user stores; each Get method
 * forwards its id to the indexer of the matching field.
 */
using Quavazo.User;

namespace Quavazo
{
    public static class Core
    {
        /// <summary>
        /// These fields start null and must be assigned before any Get method is called, or that
        /// call throws NullReferenceException.
        /// </summary>
        public static Quavazo.Item.ItemAdapter ItemAdapter;
        public static Quavazo.Data.CategoryTree CategoryTree;
        public static Quavazo.Data.RegionTree RegionTree;
        public static Quavazo.User.UserAdapter UserAdapter;

        public static Quavazo.Item.Item GetItem(int id)
        {
            return ItemAdapter[id];
        }

        public static Quavazo.Data.CategoryTree.CategoryNode GetCategoryNode(int cid)
        {
            return CategoryTree[cid];
        }

        public static Quavazo.Data.RegionTree.RegionNode GetRegionNode(int rid)
        {
            return RegionTree[rid];
        }

        public static Quavazo.User.User GetUser(int uid)
        {
            return UserAdapter[uid];
        }
    }
}
