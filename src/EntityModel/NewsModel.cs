using System;
using System.Data;

namespace Quavazo.EntityModel.NewsModel
{
    /// <summary>
    /// Typed table of the Lx_News rows. News reads no column, so the row declares none.
    /// </summary>
    public class Lx_NewsDataTable : DataTable
    {
        public Lx_NewsDataTable()
            : base("Lx_News")
        {
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new Lx_NewsRow(builder);
        }

        protected override Type GetRowType()
        {
            return typeof(Lx_NewsRow);
        }
    }

    public class Lx_NewsRow : DataRow
    {
        internal Lx_NewsRow(DataRowBuilder builder)
            : base(builder)
        {
        }
    }
}
