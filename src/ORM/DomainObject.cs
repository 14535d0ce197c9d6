/*
 * Abstract base that keeps the DataRow it was built from and exposes it read-only through Data.
 */
using System.Data;

namespace Quavazo.ORM
{
    public abstract class DomainObject
    {
        protected DataRow data;

        public DomainObject(DataRow row)
        {
            data = row;
        }

        public DataRow Data
        {
            get
            {
                return data;
            }
        }
    }
}
