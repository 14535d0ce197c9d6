/*
 * Stores and hands out mail addresses and mobile numbers through named stored procedures. Each
 * method locks the adapter instance, so calls on one instance run one at a time. The provider
 * comes only from the one-argument constructor, since the parameterless one leaves it unset and
 * the DataProvider setter ignores writes.
 */
using System;
using System.Data;

using Quavazo.Data;
using Quavazo.MonitorServices;

namespace Quavazo.Spider
{
	public class CeAdapter : Quavazo.Data.IDataAdapter
	{
		private IDataProvider idp;
		public CeAdapter()
		{
		}
		#region IDataAdapter 成员

		public void Dispose()
		{
			idp.Dispose();
		}

		#endregion

		public CeAdapter(IDataProvider DataProvider)
		{
			if( DataProvider != null )
			{
				idp = DataProvider;
			}
		}
		public string GetMail()
		{
			IDataParameters dataParameters;
			// Locking the instance keeps the prepare, execute and read-back steps of one call from
			// interleaving with another call on the same adapter. Outside code that locks this
			// object would block them too.
			lock(this)
			{
				dataParameters = idp.PrepareCommandParamaters("P_SP_Get_Mail");
				idp.ExecuteCommand("P_SP_Get_Mail",dataParameters);

				if( !(bool) dataParameters["@P_Result"])
				{
					Monitor.Trace(System.Diagnostics.TraceLevel.Warning,this,"GetMail Fail!");
					// Failure returns an empty string, not null, so callers must test for
					// emptiness.
					return string.Empty;
				}
				Monitor.Trace(System.Diagnostics.TraceLevel.Warning,this,"GetMail Successfully [{0}][{1}]",
					(string)dataParameters["@Mail_Address"],(string)dataParameters["@P_Message"]);
			}

			// The output is read after the lock is released and then trimmed. A null address would
			// throw at Trim.
			return ((string)dataParameters["@Mail_Address"]).Trim();
		}
		public bool AddMail(string mail)
		{
			IDataParameters dataParameters;
			lock(this)
			{
				dataParameters = idp.PrepareCommandParamaters("P_SP_Add_Mail");
				// Trim throws on a null mail before any command runs, and the stored text is the
				// trimmed form.
				dataParameters["@Mail_Text"] = mail.Trim();
				idp.ExecuteCommand("P_SP_Add_Mail",dataParameters);

				if( !(bool) dataParameters["@P_Result"])
				{
					Monitor.Trace(System.Diagnostics.TraceLevel.Warning,this,"AddMail Fail!");
					return false;
				}
				Monitor.Trace(System.Diagnostics.TraceLevel.Warning,this,"AddMail Successfully {0}",
					(string)dataParameters["@Mail_Text"]);
			}
			return true;
		}
		public string GetMobile()
		{
			IDataParameters dataParameters;
			lock(this)
			{
				dataParameters = idp.PrepareCommandParamaters("P_SP_GetMobile");
				idp.ExecuteCommand("P_SP_GetMobile",dataParameters);

				if( !(bool) dataParameters["@P_Result"])
				{
					Monitor.Trace(System.Diagnostics.TraceLevel.Warning,this,"GetMobile Fail!");
					return string.Empty;
				}
				Monitor.Trace(System.Diagnostics.TraceLevel.Warning,this,"GetMail Successfully {0}",
					(string)dataParameters["@Mobile_Text"]);
			}
			// Unlike GetMail, the mobile value is returned untrimmed and may be null.
			return (string)dataParameters["@Mobile_Text"];

		}
		public bool AddMobile(string mobile)
		{
			IDataParameters dataParameters;
			lock(this)
			{
				dataParameters = idp.PrepareCommandParamaters("P_SP_Add_Mobile");
				// Unlike AddMail, the mobile text is passed as given without trimming, so a null
				// reaches the provider.
				dataParameters["@Mobile_Text"] = mobile;
				idp.ExecuteCommand("P_SP_Add_Mobile",dataParameters);

				if( !(bool) dataParameters["@P_Result"])
				{
					Monitor.Trace(System.Diagnostics.TraceLevel.Warning,this,"AddMobile Fail!");
					return false;
				}
				Monitor.Trace(System.Diagnostics.TraceLevel.Warning,this,"AddMobile Successfully {0}",
					mobile);
			}
			return true;
		}

		#region IDataAdapter 成员

		public Quavazo.Data.IDataProvider DataProvider
		{
			get
			{
				return idp;
			}
			// Writes are ignored.
			set
			{
			}
		}

		#endregion
	}
}
