using System;
using System.Collections.Specialized;
using System.Data;

using Quavazo.Data;
using Quavazo.MonitorServices;

namespace Quavazo.AntiSpam
{
	public class ContentChecker : Quavazo.Data.IDataAdapter
	{
		StringCollection sc;
		IDataProvider idp;

		public ContentChecker(IDataProvider idp)
		{
			this.idp = idp;
			sc = new StringCollection();
		}
		
		/// <summary>
		/// Clears the list before loading. If the load fails the list stays empty, and Check then
		/// accepts every text.
		/// </summary>
		public bool Initialize()
		{
			sc.Clear();
			DataTable dt  = new DataTable();
			IDataParameters dataParameters = idp.PrepareCommandParamaters("P_Get_Blockwords");
			idp.ExecuteCommand("P_Get_Blockwords",dataParameters,dt);
			if(!(bool)dataParameters["@P_Result"])
			{
				Monitor.Trace(System.Diagnostics.TraceLevel.Error,this,"Get Block Words Error {0}",(string)dataParameters["@P_Message"]);
				return false;
			}
			foreach(DataRow dr in dt.Rows)
				sc.Add((string)dr["Blockword_Text"]);
			return true;
		}
		/// <summary>
		/// Plain culture-sensitive substring match, and the first banned word found rejects the
		/// text. An empty banned word matches at index 0 and so blocks everything, and a null text
		/// throws.
		/// </summary>
		public bool Check(string paragraph)
		{
			foreach(string s in sc)
				if(paragraph.IndexOf(s) != -1)
				{
					Monitor.Trace(System.Diagnostics.TraceLevel.Warning,this,"Danger word {0} meet in paragraph {1}",s,paragraph);
					return false;
				}
			return true;
		}

		#region IDataAdapter 成员

		public void Dispose()
		{
			idp.Dispose();
		}

		/// <summary>
		/// Always returns null and ignores any value, so the provider comes only from the
		/// constructor.
		/// </summary>
		public Quavazo.Data.IDataProvider DataProvider
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		#endregion
	}
}
