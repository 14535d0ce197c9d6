/*
 * Wraps one news row: the constructor casts the given DataRow to Lx_NewsRow, and Data exposes that
 * row for reading or replacing.
 */
using Quavazo.EntityModel.NewsModel;
using System.Data;


namespace Quavazo.Advertising
{
    public class News
    {
        public News(DataRow row)
        {
            data = (Lx_NewsRow)row;
        }
        private Lx_NewsRow data = null;
        public Lx_NewsRow Data
        {
            get { return data; }
            set { data = value; }
        }
    }
}
