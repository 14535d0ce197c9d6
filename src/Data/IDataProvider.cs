/*
 * Runs named commands. A caller gets a parameter set from PrepareCommandParamaters, fills it, runs
 * ExecuteCommand, optionally filling a DataTable, then reads outputs from that set.
 */
using System.Data;

namespace Quavazo.Data
{
	public interface IDataProvider 
	{
		IDataParameters PrepareCommandParamaters(string commandName);
		int ExecuteCommand(string name,IDataParameters dataParameters);
		int ExecuteCommand(string name,IDataParameters dataParameters,DataTable dataTable);
		string GetStringField(DataRow row,string key); 
		int GetIntField(DataRow row,string key);
		bool GetBoolField(DataRow row,string key);
		
		void Dispose();
	}
}
