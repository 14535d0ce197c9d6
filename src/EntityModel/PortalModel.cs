/*
 * Defines the Lx_Portal table with eleven typed columns and a row class that reads and writes each
 * column through a property. The two overrides make the DataTable build Lx_PortalRow objects for
 * every new row, including rows a data adapter's Fill adds, so callers can cast any row of this
 * table.
 */
using System;
using System.Data;

namespace Quavazo.EntityModel.PortalModel
{
    /// <summary>
    /// Typed table of the Lx_Portal rows.
    /// </summary>
    public class Lx_PortalDataTable : DataTable
    {
        public Lx_PortalDataTable()
            : base("Lx_Portal")
        {
            // Fill matches result columns to these by name, so the names must equal the database
            // column names.
            Columns.Add("Portal_ID", typeof(int));
            Columns.Add("Portal_Name", typeof(string));
            Columns.Add("Portal_Logo_Url", typeof(string));
            Columns.Add("Portal_Banner_Url", typeof(string));
            Columns.Add("Portal_Banner_Click", typeof(string));
            Columns.Add("Portal_LeftRegionID", typeof(int));
            Columns.Add("Portal_RightRegionID", typeof(int));
            Columns.Add("Portal_LeftCategoryID", typeof(int));
            Columns.Add("Portal_RightCategoryID", typeof(int));
            Columns.Add("Portal_InfoBoxRID", typeof(int));
            Columns.Add("Portal_InfoBoxCID", typeof(int));
        }

        /// <summary>
        /// Hides DataTable.NewRow; the cast holds because NewRowFromBuilder always builds an
        /// Lx_PortalRow.
        /// </summary>
        public new Lx_PortalRow NewRow()
        {
            return (Lx_PortalRow)base.NewRow();
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new Lx_PortalRow(builder);
        }

        /// <summary>
        /// Tells DataTable which row type to use when it creates typed row arrays.
        /// </summary>
        protected override Type GetRowType()
        {
            return typeof(Lx_PortalRow);
        }
    }

    public class Lx_PortalRow : DataRow
    {
        internal Lx_PortalRow(DataRowBuilder builder)
            : base(builder)
        {
        }

        /// <summary>
        /// Each getter casts the cell directly, so reading a column that holds DBNull throws
        /// InvalidCastException instead of returning a default.
        /// </summary>
        public int Portal_ID { get { return (int)this["Portal_ID"]; } set { this["Portal_ID"] = value; } }
        public string Portal_Name { get { return (string)this["Portal_Name"]; } set { this["Portal_Name"] = value; } }
        public string Portal_Logo_Url { get { return (string)this["Portal_Logo_Url"]; } set { this["Portal_Logo_Url"] = value; } }
        public string Portal_Banner_Url { get { return (string)this["Portal_Banner_Url"]; } set { this["Portal_Banner_Url"] = value; } }
        public string Portal_Banner_Click { get { return (string)this["Portal_Banner_Click"]; } set { this["Portal_Banner_Click"] = value; } }
        public int Portal_LeftRegionID { get { return (int)this["Portal_LeftRegionID"]; } set { this["Portal_LeftRegionID"] = value; } }
        public int Portal_RightRegionID { get { return (int)this["Portal_RightRegionID"]; } set { this["Portal_RightRegionID"] = value; } }
        public int Portal_LeftCategoryID { get { return (int)this["Portal_LeftCategoryID"]; } set { this["Portal_LeftCategoryID"] = value; } }
        public int Portal_RightCategoryID { get { return (int)this["Portal_RightCategoryID"]; } set { this["Portal_RightCategoryID"] = value; } }
        public int Portal_InfoBoxRID { get { return (int)this["Portal_InfoBoxRID"]; } set { this["Portal_InfoBoxRID"] = value; } }
        public int Portal_InfoBoxCID { get { return (int)this["Portal_InfoBoxCID"]; } set { this["Portal_InfoBoxCID"] = value; } }
    }
}
