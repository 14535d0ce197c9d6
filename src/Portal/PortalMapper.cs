/*
 * Maps the portal table through TableGateWay and wraps typed rows in Portal objects. It can make a
 * new blank portal or look one up by name.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Quavazo.ORM;
using Quavazo.EntityModel.PortalModel;

namespace Quavazo.Portal
{
    public class PortalMapper:TableGateWay
    {
        public PortalMapper()
            : base()
        {
        }

        public override System.Data.DataTable NewTable()
        {
            return new Lx_PortalDataTable();
        }

        public Portal NewPortal()
        {
            Lx_PortalDataTable dataTable = new Lx_PortalDataTable();
            return new Portal(dataTable.NewRow());
        }

        public Portal GetPortalByName(string name)
        {
            // Doubling single quotes keeps a name such as a'b inside the literal, giving
            // Portal_Name='a''b'. A null name formats as an empty string.
            string safeName = name == null ? null : name.Replace("'", "''");
            Lx_PortalDataTable dataTable = this.LoadTableByWhere(string.Format("Portal_Name='{0}'",safeName)) as Lx_PortalDataTable;
            if( dataTable == null ) return null;
            // Only the first matching row is used, and no match gives null.
            if (dataTable.Rows.Count > 0) return new Portal(dataTable.Rows[0]);
            return null;
        }
    }
}
