/*
 * Fetches the statistics table through the P_Get_Stat procedure of an IDataProvider, returning
 * null and tracing a warning when the procedure's @P_Result output is false. The provider can be
 * replaced at any time and is disposed with the adapter.
 */
using System.Data;
using Quavazo.MonitorServices;

namespace Quavazo.Stat
{
    public class StatAdapter : Quavazo.Data.IDataAdapter
    {
        Quavazo.Data.IDataProvider idp;

        public StatAdapter(Quavazo.Data.IDataProvider DataProvider)
        {
            idp = DataProvider;
        }

        /// <summary>
        /// Does no work and always reports success.
        /// </summary>
        public bool Initialize()
        {
            return true;
        }

        public DataTable GetStatTable()
        {
            Quavazo.Data.IDataParameters p = idp.PrepareCommandParamaters("P_Get_Stat");
            DataTable table = new DataTable();

            idp.ExecuteCommand("P_Get_Stat", p, table);
            if (!(bool)p["@P_Result"])
            {
                Monitor.Trace(System.Diagnostics.TraceLevel.Warning, this, "Get statistic Table fail");
                return null;
            }
            else
                return table;
        }

        public Quavazo.Data.IDataProvider DataProvider
        {
            get
            {
                return idp;
            }
            set
            {
                idp = value;
            }
        }

        public void Dispose()
        {
            idp.Dispose();
        }
    }
}
