/*
 * Wraps the favorite-related stored procedures. Each command method prepares a parameter set, runs
 * the named command through the held provider, and treats the @P_Result output as success.
 * GetFavos builds on GetFavoList by turning its rows into Favo objects. Dispose disposes the
 * provider, so the adapter owns it.
 */
using System.Collections.Generic;
using System.Data;

using Quavazo.Data;
using Quavazo.MonitorServices;

namespace Quavazo.Favo
{
	public class FavoAdapter : Quavazo.Data.IDataAdapter
	{
		private IDataProvider idp;

		/// <summary>
		/// A null provider leaves idp unset until the DataProvider setter supplies one. Until then,
		/// every command call throws.
		/// </summary>
		public FavoAdapter(IDataProvider DataProvider)
		{
			if( DataProvider != null )
			{
				idp = DataProvider;
			}
		}

		public DataTable GetFavoList(int user_ID)
		{
			IDataParameters dataParameters;
			DataTable dataTable = new DataTable();

			dataParameters = idp.PrepareCommandParamaters("P_Get_Favo_List");
			dataParameters["@P_User_ID"] = user_ID;
			
			idp.ExecuteCommand("P_Get_Favo_List",dataParameters,dataTable);
			
			// Unboxing @P_Result to bool throws if the provider left it null or non-boolean.
			if( !(bool) dataParameters["@P_Result"]){
				Monitor.Trace(System.Diagnostics.TraceLevel.Warning,this,"Get Favo List Fail {0}",user_ID);
				// Failure is reported as null, which is distinct from an empty table when the user
				// has no favorites.
				return null;
			}
			
			return dataTable;
		}

        /// <summary>
        /// 根据UserID取得Favos
        /// </summary>
        /// <param name="user_ID"></param>
        /// <returns></returns>
        public List<Favo> GetFavos(int user_ID)
        {
            List<Favo> favos = new List<Favo>();
            Favo aFavo;
            DataTable favoList = this.GetFavoList(user_ID);
            // A failed lookup becomes an empty list, so callers cannot tell failure from having no
            // favorites.
            if (favoList == null) return favos;
            foreach (DataRow dr in favoList.Rows)
            {
                aFavo = new Favo();
                // Columns are cast straight to int, so a DBNull or a non-int value throws
                // InvalidCastException.
                aFavo.Region_ID = (int)dr["Region_ID"];
                aFavo.Category_ID = (int)dr["Category_ID"];
                aFavo.Favo_ID = (int)dr["Favo_ID"];
                aFavo.User_ID = (int)dr["User_ID"];
                favos.Add(aFavo);
            }
            return favos;
        }

		public bool InsertFavo(int user_ID,int region_id,int category_id)
		{
			IDataParameters dataParameters;

			dataParameters = idp.PrepareCommandParamaters("P_Add_Favo");
			dataParameters["@P_User_ID"] = user_ID;
			dataParameters["@P_Region_ID"] = region_id;	
			dataParameters["@P_Category_ID"] = category_id;	

			idp.ExecuteCommand("P_Add_Favo",dataParameters);
			
			if( !(bool) dataParameters["@P_Result"]){
				Monitor.Trace(System.Diagnostics.TraceLevel.Warning,this,"Insert Favo Fail {0}",user_ID);
				return false;
			}
			Monitor.Trace(System.Diagnostics.TraceLevel.Verbose,this,"Insert Favo Success {0}",user_ID);
			return true;

		}

		public bool CheckFavo(int user_ID,int region_id,int category_id)
		{
			IDataParameters dataParameters;

			dataParameters = idp.PrepareCommandParamaters("P_Check_Favo");
			dataParameters["@P_User_ID"] = user_ID;
			dataParameters["@P_Region_ID"] = region_id;	
			dataParameters["@P_Category_ID"] = category_id;	
			
			idp.ExecuteCommand("P_Check_Favo",dataParameters);
			
			// Returns only the output flag, and unlike InsertFavo it logs nothing either way.
			if( !(bool) dataParameters["@P_Result"]){
				return false;
			}
			return true;
		}

		#region DELETE
		public bool DeleteFavo(int favo_id)
		{
			IDataParameters dataParameters;

			dataParameters = idp.PrepareCommandParamaters("P_Delete_Favo");
			dataParameters["@P_Favo_ID"] = favo_id;

			idp.ExecuteCommand("P_Delete_Favo",dataParameters);
			
			if( !(bool) dataParameters["@P_Result"]){
				Monitor.Trace(System.Diagnostics.TraceLevel.Warning,this,"Delete Favo Fail {0}",favo_id);
				return false;
			}
			
			return true;
		}

		#endregion

		#region IDataAdapter 成员

		public void Dispose()
		{
			idp.Dispose();
		}

		public Quavazo.Data.IDataProvider DataProvider
		{
			get
			{
				return idp;
			}
			set
			{
				// The setter has an effect only while no provider is held, so the first non-null
				// provider stays for the adapter's lifetime.
				if( idp == null ) 
				{
					idp = value;
				}
			}
		}

		#endregion
	}
}
