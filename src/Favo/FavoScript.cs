using Quavazo;
using Quavazo.Item;
using System.Web;
using Quavazo.MonitorServices;
using Quavazo.Data;

namespace Quavazo.Favo
{
    public class FavoScript
    {
        private int rid;
        private int cid;
        public FavoScript()
        {
            
        }

        /// <summary>
        /// Renders one favourite as a link to the current page for that region and category, its
        /// text the names of both nodes. An unknown node gives an empty string.
        /// </summary>
        public string Render(int rid, int cid)
        {
            this.rid = rid;
            this.cid = cid;
            RegionTree.RegionNode region = Core.RegionTree[rid];
            CategoryTree.CategoryNode category = Core.CategoryTree[cid];
            if (region == null || category == null)
            {
                Monitor.Trace(System.Diagnostics.TraceLevel.Warning, this, "Favo of unknown region {0} or category {1}", rid, cid);
                return "";
            }
            return string.Format("<a href=\"?rid={0}&cid={1}\">{2} {3}</a>", rid, cid,
                HttpUtility.HtmlEncode(region.Name), HttpUtility.HtmlEncode(category.Name));
        }
    }
}
