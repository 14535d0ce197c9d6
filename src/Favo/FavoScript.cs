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
        /// Always returns an empty string, whatever rid and cid are.
        /// </summary>
        public string Render(int rid, int cid)
        {
            return "";
        }
    }
}
