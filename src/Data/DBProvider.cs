/*
 * Runs MySQL stored procedures for the IDataProvider interface and reads typed fields from result
 * rows. CreateCommand builds a stored-procedure command once per name, opening the connection
 * briefly to derive its parameter list from the server, and caches it in commandTable.
 * PrepareCommandParamaters hands callers a wrapper around that cached command's parameter
 * collection. Callers set inputs through the wrapper, pass the same name and wrapper to
 * ExecuteCommand, then read output parameters back through the wrapper. The connection is opened
 * and closed around each use rather than held open.
 */
using System;
using System.Configuration;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using MySqlConnector;
using System.Diagnostics;
using Quavazo.MonitorServices;

namespace Quavazo.Data
{
    public class DBProvider:IDataProvider
    {
        MySqlConnection conn = null;
        MySqlDataAdapter adapter = null;
        /// <summary>
        /// Maps a procedure name to its MySqlCommand with derived parameters, so each procedure's
        /// parameter list is fetched from the server once and every later caller shares the same
        /// command and its parameter values.
        /// </summary>
        Hashtable commandTable = null;

		public DBProvider()
		{
			conn = new MySqlConnection();
            // Reads the "ConnectionString" key from the application settings.
            conn.ConnectionString = ConfigurationSettings.AppSettings["ConnectionString"];
            Initialize();
		}

        public DBProvider(String connectionString)
        {
            conn = new MySqlConnection();
            conn.ConnectionString = connectionString;
            Initialize();
        }

        /// <summary>
        /// Both constructors pass a freshly created connection, which is closed, so this branch
        /// creates the adapter and the command cache in both cases.
        /// </summary>
        void Initialize()
        {
            if (conn.State == ConnectionState.Open)
            {
            }
            else
            {
                adapter = new MySqlDataAdapter();
                commandTable = new Hashtable();
            }
         
        }

        /// <summary>
        /// Closes the connection explicitly only while it is still Connecting, then disposes it.
        /// </summary>
        public void Dispose()
        {
            if (conn != null)
            {
                if (conn.State == ConnectionState.Connecting)
                {
                    conn.Close();
                }
                conn.Dispose();
            }
            GC.Collect();
        }

        /// <summary>
        /// The first call for a name builds, caches and derives the command; later calls return
        /// that same instance, so parameter values set by an earlier caller stay in place until
        /// overwritten. If derivation throws, the entry is removed and null is returned, so no
        /// half-built command stays cached.
        /// </summary>
        private MySqlCommand CreateCommand(String procedureName)
        {
            MySqlCommand command = null;
            if (!commandTable.ContainsKey(procedureName))
            {
                command = new MySqlCommand(procedureName, conn);
                commandTable.Add(procedureName, command);
                command.CommandType = CommandType.StoredProcedure;
                try
                {
                    conn.Open();
                    // DeriveParameters asks the server for the procedure's parameter list, which
                    // needs an open connection; the connection is closed again right after.
                    MySqlCommandBuilder.DeriveParameters(command);
                    conn.Close();
                }
                catch (Exception e)
                {
                    Console.Write(e.Message);
                    // The next call builds the command anew on a closed connection.
                    conn.Close();
                    commandTable.Remove(procedureName);
                    return null;
                }
                return command;
            }
            else
            {
                return (commandTable[procedureName] as MySqlCommand);
            }
        }

        public MySqlConnection Connection
        {
            get
            {
                return conn;
            }
            set
            {
                conn = value;
            }
        }

        public MySqlDataAdapter DataAdapter {
            get
            {
                return adapter;
            }
            set
            {
                adapter = value;
            }
        }

        /// <summary>
        /// Returns a wrapper over the cached command's own parameter collection, so values written
        /// through it go straight onto the command that ExecuteCommand later runs.
        /// </summary>
        public IDataParameters PrepareCommandParamaters(String commandName)
        {
            MySqlCommand command = CreateCommand(commandName);
            // Null when the command can't be built; ExecuteCommand then returns -1.
            return command == null ? null : new DataParameters(command.Parameters);
        }


        /// <summary>
        /// Gives name-indexed access to the Value of each parameter in one command's collection.
        /// </summary>
        private class DataParameters : IDataParameters
        {
            /// <summary>
            /// Kept public so ExecuteCommand can compare it by reference with the command's own
            /// collection.
            /// </summary>
            public IDataParameterCollection collection;
            public DataParameters(IDataParameterCollection dataParameterCollection)
            {
                collection = dataParameterCollection;
            }

            public object this[string name]
            {
                get
                {
                    return (collection[name] as IDataParameter).Value; 
                }
                set
                {
                    ((IDataParameter)collection[name]).Value = value;
                }
            }
        }


        /// <summary>
        /// execute command without DataTable
        /// </summary>
        public int ExecuteCommand(String procName, IDataParameters dataParameters)
        {
            // Returns -1 for a null name or wrapper, an uncached name, a wrapper built for another
            // procedure, or any exception; otherwise the count from ExecuteNonQuery.
            if (procName == null || null == dataParameters)
            {
                return -1;
            }
            // Throws InvalidCastException if an IDataParameters other than this provider's own
            // wrapper is passed.
            DataParameters dataParams = (DataParameters)dataParameters;
            int count = 0;

            if (null == commandTable[procName])
            {
                return -1;
            }

            MySqlCommand command = commandTable[procName] as MySqlCommand;
            // Reference check: the wrapper must come from PrepareCommandParamaters for this same
            // procName, otherwise the values set on it are not the ones this command would use.
            if (dataParams.collection != command.Parameters)
            {
                return -1;
            }
            try
            {
                conn.Open();
                count = command.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
                conn.Close();
                return -1;
            }
            return count;
        }



        /// <summary>
        /// execute command with DataTable
        /// </summary>
        public int ExecuteCommand(String procName, IDataParameters dataParameters, DataTable dataTable)
        {
            // Casting a null reference yields null without throwing, so a null argument still
            // reaches the check below.
            DataParameters dataParams = (DataParameters)dataParameters;

            if (procName == null || null == dataParameters)
            {
                return -1;
            }

            MySqlCommand command = commandTable[procName] as MySqlCommand;
            if (null == command)
            {
                return -1;
            }
            if (dataParams.collection != command.Parameters)
            {
                return -1;
            }


            // The one adapter is shared, so SelectCommand is replaced on every call; Fill opens
            // and closes the connection itself when it finds it closed.
            adapter.SelectCommand = command;
            try
            {
                adapter.Fill(dataTable);
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
                return -1;
            }
            // Success is reported as 0, not as the number of rows filled; callers read the outcome
            // from output parameters or the table.
            return 0;
        }


        /// <summary>
        /// A null or DBNull value logs a warning and yields an empty string; any other value is
        /// cast directly, so a non-string column throws InvalidCastException.
        /// </summary>
        public String GetStringField(DataRow row, String key)
        {
            if (row.IsNull(key))
            {
                Monitor.Trace(TraceLevel.Warning, this, "string key {0} is null", key);
                return string.Empty;
            }
            return ((string)row[key]);
        }

        /// <summary>
        /// Null yields 0 with a warning.
        /// </summary>
        public int GetIntField(DataRow row, String key)
        {
            if (row.IsNull(key))
            {
                Monitor.Trace(TraceLevel.Warning, this, "int key {0} is null", key);
                return 0;
            }
            // Unboxing needs an exact Int32, so a column holding, for example, a 64-bit integer
            // throws InvalidCastException here.
            return (int)(row[key]);
        }

        /// <summary>
        /// Null yields false with a warning; otherwise the value must be a boxed bool.
        /// </summary>
        public bool GetBoolField(DataRow row, String key)
        {
            if (row.IsNull(key))
            {
                Monitor.Trace(TraceLevel.Warning, this, "bool key {0} is null", key);
                return false;
            }
            return (bool)(row[key]);
        }
    }
}
