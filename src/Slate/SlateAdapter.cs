/*
 * Reads and writes slates through stored procedures on one IDataProvider. Each table method runs a
 * procedure into a DataTable and returns null, after logging an error, when the @P_Result output
 * is false. Each list method maps the table's rows into Slate objects and treats a null table as
 * empty. PostSlate returns the new ID or -1, and GetSlateDetail returns a slate holding only its
 * ID and text, or null. Dispose disposes the provider.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Quavazo.Data;
using Quavazo.MonitorServices;
using Quavazo.Item;
using Quavazo.User;
using System.Diagnostics;
using Quavazo.ORM;

namespace Quavazo.Slate
{
    public class SlateAdapter : Quavazo.Data.IDataAdapter
    {
        private IDataProvider idp;
        private UserAdapter ua;

        /// <summary>
        /// When DataProvider is null, neither field is set, so ua stays null too, and every later
        /// call throws on the null provider.
        /// </summary>
        public SlateAdapter(IDataProvider DataProvider, UserAdapter ua)
        {
            if (DataProvider != null)
            {
                idp = DataProvider;
                this.ua = ua;
            }
        }

        /// <summary>
        /// Fills only ID, opinion, text and creation time; the user and item IDs stay at 0. If the
        /// procedure fails, the table call returns null and the list is empty.
        /// </summary>
        public List<Slate> GetSlateListOfItem(int item_ID)
        {
            List<Slate> list = new List<Slate>();
            Slate slate;
            foreach (DataRow row in (GetSlateTableOfItem(item_ID) ?? new DataTable()).Rows)
            {
                slate = new Slate();
                slate.Slate_ID = (int)row["Slate_ID"];
                slate.Slate_Opinion = (int)row["Slate_Opinion"];
                slate.Slate_Text = (string)row["Slate_Text"];
                slate.Slate_Creation_DateTime = (DateTime)row["Slate_Creation_DateTime"];
                list.Add(slate);
            }
            return list;
        }

        /// <summary>
        /// type is passed unchanged to the procedure. Unlike the item list, this one also fills the
        /// user ID, the item ID and the item's creation time.
        /// </summary>
        public List<Slate> GetSlateListOfUser(int uid, int type)
        {
            List<Slate> list = new List<Slate>();
            Slate slate;
            foreach (DataRow row in (GetSlateTableOfUser(uid, type) ?? new DataTable()).Rows)
            {
                slate = new Slate();
                slate.Slate_ID = (int)row["Slate_ID"];
                slate.Slate_Opinion = (int)row["Slate_Opinion"];
                slate.Slate_Text = (string)row["Slate_Text"];
                slate.Slate_User_ID = (int)row["Slate_User_ID"];
                slate.Slate_Item_ID = (int)row["Slate_Item_ID"];
                slate.Item_Creation_DateTime = (DateTime)row["Item_Creation_DateTime"];
                slate.Slate_Creation_DateTime = (DateTime)row["Slate_Creation_DateTime"];
                list.Add(slate);
            }
            return list;
        }

        public DataTable GetSlateTableOfItem(int item_ID)
        {
            IDataParameters param = idp.PrepareCommandParamaters("P_Get_Slate_List");
            param["@P_Item_ID"] = item_ID;
            DataTable dt = new DataTable();
            idp.ExecuteCommand("P_Get_Slate_List", param, dt);
            // @P_Result is not preset here, so its value after the call is whatever the provider
            // leaves in it.
            if (!((bool)param["@P_Result"]))
            {
                Monitor.Trace(TraceLevel.Error, this, "Get Item Slate List Error {0}", item_ID);
                return null;
            }
            else
                return dt;
        }

        /// <summary>
        /// Maps the same columns as GetSlateListOfUser, but through P_Get_Slates with no type
        /// filter.
        /// </summary>
        public List<Slate> GetSlateListOfUser_a(int uid)
        {
            List<Slate> list = new List<Slate>();
            Slate slate;
            foreach (DataRow row in (GetSlateTableOfUser_a(uid) ?? new DataTable()).Rows)
            {
                slate = new Slate();
                slate.Slate_ID = (int)row["Slate_ID"];
                slate.Slate_Opinion = (int)row["Slate_Opinion"];
                slate.Slate_Text = (string)row["Slate_Text"];
                slate.Slate_User_ID = (int)row["Slate_User_ID"];
                slate.Slate_Item_ID = (int)row["Slate_Item_ID"];
                slate.Item_Creation_DateTime = (DateTime)row["Item_Creation_DateTime"];
                slate.Slate_Creation_DateTime = (DateTime)row["Slate_Creation_DateTime"];
                list.Add(slate);
            }
            return list;
        }

        public DataTable GetSlateTableOfUser(int uid, int type)
        {
            IDataParameters param = idp.PrepareCommandParamaters("P_Get_User_Slate_List");
            param["@P_User_ID"] = uid;
            param["@P_Type"] = type;
            DataTable dt = new DataTable();
            idp.ExecuteCommand("P_Get_User_Slate_List", param, dt);
            if (!((bool)param["@P_Result"]))
            {
                Monitor.Trace(TraceLevel.Error, this, "Get User Slate List Error {0} {1}", uid, type);
                return null;
            }
            else
                return dt;
        }

        public DataTable GetSlateTableOfUser_a(int uid)
        {
            IDataParameters param = idp.PrepareCommandParamaters("P_Get_Slates");
            param["@P_User_ID"] = uid;
            DataTable dt = new DataTable();
            idp.ExecuteCommand("P_Get_Slates", param, dt);
            if (!((bool)param["@P_Result"]))
            {
                Monitor.Trace(TraceLevel.Error, this, "Get User Slate List Error {0}", uid);
                return null;
            }
            else
                return dt;
        }

        public int PostSlate(int user_ID, int item_ID, string slate_Text, int slate_opinion)
        {
            IDataParameters param = idp.PrepareCommandParamaters("P_Post_Slate");
            param["@P_Slate_Text"] = slate_Text;
            param["@P_User_ID"] = user_ID;
            param["@P_Item_ID"] = item_ID;
            param["@P_Slate_Opinion"] = slate_opinion;
            // The new slate's ID is read from the @P_Slate_ID output only when the result flag is
            // true.
            idp.ExecuteCommand("P_Post_Slate", param);
            if (!((bool)param["@P_Result"]))
            {
                Monitor.Trace(TraceLevel.Error, this, "Post Slate Error userid={0} itemid={1}", user_ID, item_ID);
                // -1 marks failure for the caller.
                return -1;
            }
            else
                return (int)param["@P_Slate_ID"];
        }

        public Slate GetSlateDetail(int slate_ID)
        {
            Slate sl = new Slate();
            // The ID is set before the call, but the slate is returned only on success, and then
            // with just its text added.
            sl.Slate_ID = slate_ID;
            IDataParameters param = idp.PrepareCommandParamaters("P_Get_Slate_Detail");
            param["@P_Slate_ID"] = slate_ID;
            idp.ExecuteCommand("P_Get_Slate_Detail", param);
            if (!((bool)param["@P_Result"]))
            {
                return null;
            }
            else
            {
                sl.Slate_Text = (string)param["@P_Slate_Text"];
                return sl;
            }
        }

        #region IDataAdapter 成员

        /// <summary>
        /// Disposes the provider this adapter holds, which is the same instance given to the
        /// constructor or the setter.
        /// </summary>
        public void Dispose()
        {
            idp.Dispose();
        }
        public IDataProvider DataProvider
        {
            get
            {
                return idp;
            }
            // Replaces the provider without disposing the old one; ua stays as it was.
            set
            {
                idp = value;
            }
        }

        #endregion
    }
}
