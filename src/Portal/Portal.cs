/*
 * Domain object over a typed portal row. Each property reads or writes one column of that row
 * directly, so edits land in the same DataRow that the base DomainObject receives.
 */
using System;
using System.Data;
using Quavazo.ORM;
using Quavazo.EntityModel.PortalModel;

namespace Quavazo.Portal
{
    public class Portal : DomainObject
    {
        private Lx_PortalRow row;

        public Portal(DataRow row)
            : base(row)
        {
            // row must be an Lx_PortalRow, or the cast throws InvalidCastException.
            this.row = (Lx_PortalRow)row;
        }

        #region 属性

        public int ID { get { return row.Portal_ID; } }
        /// <summary>
        /// The string getters trim but the setters don't, so a padded value set here reads back
        /// shorter.
        /// </summary>
        public string Name { get { return row.Portal_Name.Trim(); } set { row.Portal_Name = value; } }
        public string LogoUrl { get { return row.Portal_Logo_Url.Trim(); } set { row.Portal_Logo_Url = value; } }
        public string BannerUrl { get { return row.Portal_Banner_Url.Trim(); } set { row.Portal_Banner_Url = value; } }

        public int LeftRegionID { get { return row.Portal_LeftRegionID; } set { row.Portal_LeftRegionID = value; } }
        public int RightRegionID { get { return row.Portal_RightRegionID; } set { row.Portal_RightRegionID = value; } }
        public int LeftCategoryID { get { return row.Portal_LeftCategoryID; } set { row.Portal_LeftCategoryID = value; } }
        public int RightCategoryID { get { return row.Portal_RightCategoryID; } set { row.Portal_RightCategoryID = value; } }
        public int InfoBoxRID { get { return row.Portal_InfoBoxRID; } set { row.Portal_InfoBoxRID = value; } }
        public int InfoBoxCID { get { return row.Portal_InfoBoxCID; } set { row.Portal_InfoBoxCID = value; } }

        /// <summary>
        /// Unlike the other strings, this one is returned untrimmed.
        /// </summary>
        public string BannerNevUrl { get { return row.Portal_Banner_Click; } set { row.Portal_Banner_Click = value; } }
        #endregion
    }
}
