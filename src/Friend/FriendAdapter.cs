/*
 * Fetches friend lists as DataTables, keyed either by user or by region, through named stored
 * procedures. A false @P_Result output becomes a null return with nothing logged.
 */
using System.Data;

using Quavazo.Data;
using Quavazo.MonitorServices;

namespace Quavazo.Friend
{
	public class FriendAdapter : Quavazo.Data.IDataAdapter
	{
		private IDataProvider idp;

		/// <summary>
		/// A null provider leaves idp unset for good, because the DataProvider setter ignores
		/// writes, and every later call then throws.
		/// </summary>
		public FriendAdapter(IDataProvider DataProvider)
		{
			if( DataProvider != null )
			{
				idp = DataProvider;
			}
		}

		#region GETTER
		public DataTable GetFriendList(int user_ID)
		{
			IDataParameters dataParameters;
			DataTable dataTable = new DataTable(); 
			dataParameters = idp.PrepareCommandParamaters("P_Get_Friend_List");
			dataParameters["@P_User_ID"] = user_ID;
			
			idp.ExecuteCommand("P_Get_Friend_List",dataParameters,dataTable);

			if(!(bool) dataParameters["@P_Result"]){
				return null;
			}
			
			return dataTable;
		}
		/// <summary>
		/// 取得区域好友
		/// </summary>
		/// <param name="region_ID"></param>
		/// <returns></returns>
		public DataTable GetRegionFriendList(int region_ID)
		{
			IDataParameters dataParameters;
			DataTable dataTable = new DataTable(); 
			dataParameters = idp.PrepareCommandParamaters("P_Get_Region_Friend_List");
			dataParameters["@P_Region_ID"] = region_ID;
			
			idp.ExecuteCommand("P_Get_Region_Friend_List",dataParameters,dataTable);

			// Null here means the command reported failure, while an empty table means the region
			// simply has no rows.
			if(!(bool) dataParameters["@P_Result"]){
				return null;
			}
			
			return dataTable;
		}
		#endregion

		#region IDataAdapter 成员

		public void Dispose()
		{
			idp.Dispose();
		}

		/// <summary>
		/// Always reads null even though a provider is held, so callers cannot retrieve it through
		/// this property.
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
