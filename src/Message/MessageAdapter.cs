/*
 * Runs message stored procedures through an IDataProvider. Each method asks the provider for the
 * parameter set of a named procedure, fills the inputs, executes, then reads the boolean @P_Result
 * output. False is traced as a warning and turned into null or false. True returns the filled
 * table, the Message built from output parameters, or true. The adapter owns its provider, and the
 * provider must be set by the constructor or the DataProvider setter before any call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Quavazo.MonitorServices;

namespace Quavazo.Message
{
    public class MessageAdapter:Quavazo.Data.IDataAdapter
    {
        Quavazo.Data.IDataProvider idp;

        #region IDataAdapter 成员

        /// <summary>
        /// A null provider is ignored, leaving idp null so the DataProvider setter can supply one
        /// later.
        /// </summary>
        public MessageAdapter(Quavazo.Data.IDataProvider DataProvider)
        {
            if (DataProvider != null)
            {
                idp = DataProvider;
            }
        }

        /// <summary>
        /// The procedure's rows go into table; on failure the table is dropped and null is
        /// returned.
        /// </summary>
        public DataTable GetMessageList(int user_ID, int message_Type)
        {
            Quavazo.Data.IDataParameters p = idp.PrepareCommandParamaters("P_Get_Message_List");
            p["@P_User_ID"] = user_ID;
            p["@P_Message_Type"] = message_Type;
            DataTable table = new DataTable();

            idp.ExecuteCommand("P_Get_Message_List", p, table);
            if (!(bool)p["@P_Result"])
            {
                Monitor.Trace(System.Diagnostics.TraceLevel.Warning, this, "Get Message List Fail {0}, {1}", user_ID, message_Type);
                return null;
            }
            else
                return table;
        }

        public Message GetMessageDetail(int message_ID, int message_Type)
        {
            Message message = new Message();
            Quavazo.Data.IDataParameters p = idp.PrepareCommandParamaters("P_Get_Message_Detail");
            p["@P_Message_ID"] = message_ID;
            p["@P_Message_Type"] = message_Type;
            // The id is copied from the argument, not read back from the procedure.
            message.Message_ID = message_ID;
            idp.ExecuteCommand("P_Get_Message_Detail", p);
            if (!(bool)p["@P_Result"])
            {
                Monitor.Trace(System.Diagnostics.TraceLevel.Warning, this, "Get Message Fail {0}, {1}", message_ID, message_Type);
                return null;
            }
            else
            {
                message.Message_Title = (string)p["@P_Message_Title"];
                message.Message_Text = (string)p["@P_Message_Text"];
                message.Message_Creation_DateTime = (DateTime)p["@P_Message_Creation_DateTime"];
                message.Message_OpenOf = (bool)p["@P_Message_OpenOf"];
                message.Message_Sender_ID = (int)p["@P_Message_Sender_ID"];
                message.Message_Receiver_Visuable = (bool)p["@P_Message_Receiver_Visuable"];
                message.Message_Sender_Visuable = (bool)p["@P_Message_Sender_Visuable"];
                return message;
            }

        }

        /// <summary>
        /// Addresses the receiver by name, not by id; a success is traced at Verbose level.
        /// </summary>
        public bool PostMessage(int user_ID, string receiver_Name, string message_Text)
        {
            Quavazo.Data.IDataParameters p = idp.PrepareCommandParamaters("P_Post_Message");
            p["@P_Message_Sender_ID"] = user_ID;
            p["@P_Message_Receiver_Name"] = receiver_Name;
            p["@P_Message_Text"] = message_Text;

            idp.ExecuteCommand("P_Post_Message", p);
            if (!(bool)p["@P_Result"])
            {
                Monitor.Trace(System.Diagnostics.TraceLevel.Warning, this, "Post Message Fail {0}, {1}", user_ID, receiver_Name);
                return false;
            }
            else
            {
                Monitor.Trace(System.Diagnostics.TraceLevel.Verbose, this, "Post Message Success {0}, {1}", user_ID, receiver_Name);
                return true;
            }
        }

        public bool DeleteMessage(int message_ID, int message_Type)
        {
            Quavazo.Data.IDataParameters p = idp.PrepareCommandParamaters("P_Delete_Message");
            p["@P_Message_ID"] = message_ID;
            p["@P_Message_Type"] = message_Type;

            idp.ExecuteCommand("P_Delete_Message", p);
            if (!(bool)p["@P_Result"])
            {
                Monitor.Trace(System.Diagnostics.TraceLevel.Warning, this, "Delete Message List Fail {0}, {1}", message_ID, message_Type);
                return false;
            }
            else
                return true;
        }
        #endregion

        #region IDisposable 成员

        /// <summary>
        /// Disposes the provider itself, so no other holder of the same provider can use it
        /// afterwards; with idp still null this call throws NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            idp.Dispose();
        }

        #endregion


        #region IDataAdapter 成员

        public Quavazo.Data.IDataProvider DataProvider
        {
            get
            {
                return idp;
            }
            // Takes effect only while idp is null, so a provider given to the constructor cannot
            // be replaced.
            set
            {
                if (idp == null)
                {
                    idp = value;
                }
            }
        }

        #endregion
    }
}
