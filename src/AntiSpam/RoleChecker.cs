/*
 * Stores the data provider and the despage string it is built with; no member reads them.
 */
using Quavazo.User;
using System.Web;

namespace Quavazo.AntiSpam
{
    public class RoleChecker
    {
        private Quavazo.Data.IDataProvider idp;
        private string despage;
        public RoleChecker(Quavazo.Data.IDataProvider idp, string despage)
        {
            this.despage = despage;
            this.idp = idp;
        }
    }
}
