using System;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using MySqlConnector;
using Quavazo.MonitorServices;

namespace Quavazo.ORM
{
    /// <summary>
    /// Reads the rows of one table into the typed table that NewTable gives, over the connection
    /// string in appSettings "ConnectionString".
    /// </summary>
    public abstract class TableGateWay
    {
        private readonly string connectionString;

        public TableGateWay()
        {
            connectionString = ConfigurationManager.AppSettings["ConnectionString"];
        }

        public abstract DataTable NewTable();

        /// <summary>
        /// The rows that match the where clause, or null when the query fails.
        /// </summary>
        protected DataTable LoadTableByWhere(string where)
        {
            DataTable table = NewTable();
            try
            {
                using (MySqlConnection conn = new MySqlConnection(connectionString))
                using (MySqlDataAdapter adapter = new MySqlDataAdapter("SELECT * FROM " + table.TableName + " WHERE " + where, conn))
                {
                    adapter.Fill(table);
                }
            }
            catch (Exception e)
            {
                Monitor.Trace(TraceLevel.Error, this, "Load {0} where {1} fail : {2}", table.TableName, where, e.Message);
                return null;
            }
            return table;
        }
    }
}
