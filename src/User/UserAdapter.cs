/*
 * Loads every user from the database into memory, keeps them indexed, and forwards account changes
 * to stored procedures through an IDataProvider. Initialize must run first: it fills an ID-indexed
 * array plus name, email and MSN lookups from P_Get_Users, then a table of contract names.
 * Registration, score changes and the lookups share these structures under lock(this). Every
 * database call follows one pattern: prepare parameters by procedure name, set inputs, execute,
 * then read the "@P_Result" output to decide success. Authentication, friends, name search and the
 * update methods go only to the database and leave the in-memory copies as they are.
 */
using System;
using System.Collections.Generic;
using Quavazo.MonitorServices;
using Quavazo.Data;
using System.Collections;
using System.Data;
using System.Diagnostics;

namespace Quavazo.User
{
    public class UserAdapter : Quavazo.Data.IDataAdapter
    {
        private IDataProvider idp;
        /// <summary>
        /// Indexed by user ID, with slot 0 unused; AppendUser doubles it as needed. Names,
        /// lowercased, are kept in nameTable, exact emails in emailTable, and the first user seen
        /// for each non-empty MSN in msnTable.
        /// </summary>
        private User[] suserArray;
        /// <summary>
        /// quick search for single user
        /// </summary>
        private Hashtable nameTable;
        /// <summary>
        /// quick search for single user
        /// </summary>
        private Hashtable emailTable;
        /// <summary>
        /// quick search for single user
        /// </summary>
        private Dictionary<string, User> msnTable;

        /// <summary>
        /// Indexed by contract ID with a fixed 29 slots, so contract IDs must lie in 0..28 or the
        /// store throws IndexOutOfRangeException.
        /// </summary>
        private string[] contractTable;

        public string[] ContractTable
        {
            get { return contractTable; }
            set { contractTable = value; }
        }

        
        /// <summary>
        /// A null provider leaves idp null until the DataProvider property is set; every database
        /// method dereferences idp.
        /// </summary>
        public UserAdapter(IDataProvider DataProvider)
        {
            if (DataProvider != null)
            {
                idp = DataProvider;
            }

            // Starting capacity of 100 user slots.
            suserArray = new User[100];
            nameTable = new Hashtable();
            emailTable = new Hashtable();
            msnTable = new Dictionary<string, User>();
            contractTable = new string[29];
        }


        #region Initialize

        /// <summary>
        /// Returns false if either procedure reports failure; on success all user rows are in
        /// memory and contract names are filled.
        /// </summary>
        public bool Initialize()
        {
            {
                #region get user
                // Only the lookups are cleared here; the array is not, so a reload overwrites
                // slots by ID, and a slot whose user is no longer returned keeps its old object.
                nameTable.Clear();
                emailTable.Clear();
                msnTable.Clear();
                
                DataTable userData = new DataTable();
                IDataParameters paras = idp.PrepareCommandParamaters("P_Get_Users");

                // The return value is not checked; success is judged only by the @P_Result output,
                // which must hold a boxed bool for the cast below.
                idp.ExecuteCommand("P_Get_Users", paras, userData);
                if ((bool)(paras["@P_Result"]) == false)
                {
                    Monitor.Trace(System.Diagnostics.TraceLevel.Error, this, "Get Users fail");
                    return false;
                }

                // Fields read through GetIntField, GetStringField or GetBoolField tolerate nulls;
                // the ones read with direct casts must be non-null in every row or the cast
                // throws.
                foreach (DataRow row in userData.Rows)
                {
                    User user = new User();
                    user.User_ID = idp.GetIntField(row, "user_ID");
                    user.User_Name = idp.GetStringField(row, "User_Name").Trim();
                    user.User_Score = (int)row["User_Score"];
                    user.User_Role = (int)row["User_Role"];
                    user.User_Status = (bool)row["User_Status"];
                    user.User_Email = ((string)row["User_EMail"]).Trim();
                    user.User_Login_Times = (int)row["User_Login_Times"];
                    user.User_Item_Number = (int)row["User_Item_Number"];
                    user.User_Password = ((string)row["User_Password"]).Trim();
                    user.User_Email_1 = idp.GetStringField(row, "User_Email_1").Trim();
                    user.User_QQ = idp.GetStringField(row, "User_QQ").Trim();
                    user.User_Msn = idp.GetStringField(row, "User_Msn").Trim();
                    user.User_Address = idp.GetStringField(row, "User_Address").Trim();
                    user.User_Mobile = idp.GetStringField(row, "User_Mobile").Trim();
                    user.User_Phone = idp.GetStringField(row, "User_Phone").Trim();
                    user.User_Fax = idp.GetStringField(row, "User_Fax").Trim();
                    user.User_IP = idp.GetStringField(row, "User_IP").Trim();
                    
                    user.User_Other = idp.GetStringField(row, "User_Other").Trim();
                    user.User_Region_ID = idp.GetIntField(row, "User_Region_ID");
                    user.User_Image = idp.GetStringField(row, "User_Image").Trim();
                    user.User_Signature = idp.GetStringField(row, "User_Signature").Trim();
                    user.User_Login_DateTime = (DateTime)row["User_Login_DateTime"];
                    user.User_Creation_DateTime = (DateTime)row["User_Creation_DateTime"];
                    user.User_Map_Flag = idp.GetBoolField(row, "User_Map_Flag");
                    user.User_Map_X = idp.GetIntField(row, "User_Map_X");
                    user.User_Map_Y = idp.GetIntField(row, "User_Map_Y");
                    user.User_Map_Scale = idp.GetIntField(row, "User_Map_Scale");
                    user.User_Status_Flags = idp.GetIntField(row, "User_Status_Flags");
                    
                    // Rows must have unique names ignoring case and unique exact emails, because
                    // AppendUser adds them with Hashtable.Add, which throws ArgumentException on a
                    // duplicate key.
                    if (!AppendUser(user))
                    {
                        nameTable.Clear();
                        emailTable.Clear();
                        msnTable.Clear();
                        // Clears every structure so a failed load leaves no partial set of users
                        // behind.
                        Array.Clear(suserArray, 0, suserArray.Length);
                        return false;
                    }
                }
                #endregion

                #region getUserContract
                // Clear drops the rows but keeps the user columns; Fill then adds the contract
                // columns beside them, and the user columns stay empty in these rows.
                userData.Clear();
                paras = idp.PrepareCommandParamaters("P_Get_User_Contracts");
                idp.ExecuteCommand("P_Get_User_Contracts", paras, userData);
                if ((bool)(paras["@P_Result"]) == false)
                {
                    Monitor.Trace(System.Diagnostics.TraceLevel.Error, this, "Get User Contracts fail");
                    return false;
                }
                foreach (DataRow row in userData.Rows)
                {
                    // The second assignment replaces the first, so the slot ends up holding the
                    // name: a row with ID 3 and name "X" leaves contractTable[3] = "X". Slots with
                    // no row stay null.
                    contractTable[idp.GetIntField(row, "Au_User_Contract_ID")] = String.Empty;
                    contractTable[idp.GetIntField(row, "Au_User_Contract_ID")] = idp.GetStringField(row, "Au_User_Contract_Name_C");
                }
                #endregion
            }
            return true;
        }

        public DataTable Search_UserbyName(string username)
        {
            DataTable userData = new DataTable();
            userData.Clear();

            IDataParameters paras = idp.PrepareCommandParamaters("P_Get_UserbyName");
            paras["@P_User_Name"] = username;

            idp.ExecuteCommand("P_Get_UserbyName", paras, userData);
            if ((bool)(paras["@P_Result"]) == false)
            {
                Monitor.Trace(System.Diagnostics.TraceLevel.Error, this, "Get User Contracts fail");
                return null;
            }

            return userData;
        }
        #endregion

        #region AppendUser

        /// <summary>
        /// Places the user in the array slot matching its ID and adds it to the lookups. The lock
        /// is re-entrant, so RegisterUser can call this while already holding it.
        /// </summary>
        private bool AppendUser(User user)
        {
            lock (this)
            {
                if (user != null)
                {
                    // Doubles until the ID fits: ID 250 with 100 slots grows to 200, then to 400.
                    while (suserArray.Length <= user.User_ID)
                    {
                        User[] new_suser = new User[suserArray.Length * 2];
                        Array.Copy(suserArray, 0, new_suser, 0, suserArray.Length);
                        suserArray = new_suser;
                    }
                    suserArray[user.User_ID] = user;
                    
                    // Add throws on a duplicate key, unlike the indexer assignment used for MSN
                    // below.
                    nameTable.Add(user.User_Name.ToLower(), user);   //不区分大小写
                    emailTable.Add(user.User_Email, user);
                    // Empty MSNs are never indexed, and an MSN already present keeps its first
                    // user.
                    if (user.User_Msn != null && user.User_Msn.Length > 0 && !msnTable.ContainsKey(user.User_Msn))
                        msnTable[user.User_Msn] = user;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        #endregion AppendUser
        #region AdjustUserScore
        /// <summary>
        /// The score is a delta: a user at 120 adjusted by -20 ends at 100. Valid IDs are 1 to the
        /// array length minus 1.
        /// </summary>
        public bool AdjustUserScore(int user_id, int score)
        {
            lock (this)
            {
                // ID 0 is rejected, matching the unused slot 0.
                if (user_id <= 0 || user_id >= suserArray.Length)
                {
                    Monitor.Trace(TraceLevel.Warning, this, "user id out range {0}", user_id);
                    return false;
                }
                
                User user = suserArray[user_id];

                if (user == null)
                {
                    Monitor.Trace(TraceLevel.Warning, this, "Exception happen when get {0} user",user_id);
                    return false;
                }
                IDataParameters paras = idp.PrepareCommandParamaters("P_Adjust_User_Socre");
                paras["@P_User_ID"] = user_id;
                paras["@P_Score"] = score;
                // The database is updated first; memory changes only if it succeeds, so the two
                // stay in step.
                idp.ExecuteCommand("P_Adjust_User_Socre", paras);

                if ((bool)paras["@P_Result"] == false)
                {
                    Monitor.Trace(TraceLevel.Warning, this, "Adjuest User Score in DB Fail {0}", user.User_ID);

                    return false;
                }
                else
                {
                    // Runs inside the lock, so concurrent adjustments to the same user do not lose
                    // updates in memory.
                    user.User_Score += score;
                }
            }
            return true;
        }
        #endregion AdjustUserScore

        #region Register
        /// <summary>
        /// Outcome of RegisterUser; the three *Error values report a clash with an existing name,
        /// email or MSN.
        /// </summary>
        public enum RegisterResult
        {
            Success = 0,
            UnkownFailed,
            DBFailed,
            NameError,
            EmailError,
            MsnError,
        }

        /// <summary>
        /// The uniqueness checks and the insert happen under one lock, so two concurrent
        /// registrations with the same name cannot both pass the checks.
        /// </summary>
        public RegisterResult RegisterUser(User user)
        {
            lock (this)
            {
                //检查用户名是否重复
                if (nameTable.ContainsKey(user.User_Name.ToLower())) return RegisterResult.NameError;
                if (emailTable.ContainsKey(user.User_Email)) return RegisterResult.EmailError;
                // An empty MSN passes this check every time, because AppendUser never indexes
                // empty MSNs.
                if (user.User_Msn != null && msnTable.ContainsKey(user.User_Msn)) return RegisterResult.MsnError;
                //加入到DB中
                IDataParameters paras = idp.PrepareCommandParamaters("P_Reg_User");
                // Only the value sent to the database is trimmed; the User object and the name
                // lookup keep the name as given.
                paras["@P_User_Name"] = user.User_Name.Trim();
                paras["@P_User_Email"] = user.User_Email;
                paras["@P_User_Password"] = user.User_Password;
                paras["@P_User_EMail_1"] = user.User_Email_1;
                paras["@P_User_QQ"] = user.User_QQ;
                paras["@P_User_Msn"] = user.User_Msn;
                paras["@P_User_Address"] = user.User_Address;
                paras["@P_User_Image"] = user.User_Image;
                paras["@P_User_Mobile"] = user.User_Mobile;
                paras["@P_User_Phone"] = user.User_Phone;
                paras["@P_User_Fax"] = user.User_Fax;
                paras["@P_User_IP"] = user.User_IP;
                paras["@P_User_Region_ID"] = user.User_Region_ID;
                paras["@P_User_Map_X"] = user.User_Map_X;
                paras["@P_User_Map_Y"] = user.User_Map_Y;
                paras["@P_User_Map_Scale"] = user.User_Map_Scale;
                paras["@P_User_Map_Flag"] = user.User_Map_Flag;
                
                idp.ExecuteCommand("P_Reg_User",paras);

                if ((bool)paras["@P_Result"] == false)
                {
                    Monitor.Trace(TraceLevel.Warning, this, "Add User in DB Fail {0}", user.User_ID);
                    return RegisterResult.DBFailed;
                }
                // The database assigns the ID through an output parameter; AppendUser then uses it
                // as the array slot.
                user.User_ID = (int)paras["@P_User_ID"];
                user.User_Status = true;
                // Set from the server's local clock, not read back from the database.
                user.User_Creation_DateTime = DateTime.Now;
                if (AppendUser(user))
                {
                    Monitor.Trace(TraceLevel.Warning, this, "Add User in Memory Success {0}:{1}", user.User_ID, user.User_Name);

                    return RegisterResult.Success;
                }
                else
                {
                    Monitor.Trace(TraceLevel.Warning, this, "Add User in Memory Fail {0}:{1}", user.User_ID, user.User_Name);
                    return RegisterResult.UnkownFailed;
                }
                
            }
        }
        #endregion Register

        #region CheckUserName
        /// <summary>
        /// Returns true when the name (ignoring case), the email and any non-null MSN are all free;
        /// the lock is released on return, so RegisterUser still repeats these checks.
        /// </summary>
        public bool CheckUserName(string name, string email, string msn)
        {
            // RegisterUser writes msnTable under this lock.
            lock (this)
            {
                if (nameTable.ContainsKey(name.ToLower()) ||
                    emailTable.ContainsKey(email) ||
                    (msn != null && msnTable.ContainsKey(msn)))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        #endregion CheckUserName

        #region AuthenticateUser
        public int AuthenticateUser(string name, string password, string ip)
        {
            // The name argument is sent as @P_User_Email; returns the database's user ID, or -1
            // when @P_Result is false.
            IDataParameters dataParameters = idp.PrepareCommandParamaters("P_Authenticate_User");
            dataParameters["@P_User_Email"] = name;
            dataParameters["@P_User_Password"] = password;
            dataParameters["@P_User_IP"] = ip;

            idp.ExecuteCommand("P_Authenticate_User", dataParameters);

            if ((bool)dataParameters["@P_Result"] == false)
            {
                return -1;
            }
            else
            {
                return (int)dataParameters["@P_User_ID"];
            }
        }
        #endregion AuthenticateUser

        #region GetUserByMsn
        /// <summary>
        /// Returns the first user registered with this MSN, or null; a null msn makes TryGetValue
        /// throw ArgumentNullException.
        /// </summary>
        public User GetUserByMsn(string msn)
        {
            User user;
            lock (this)
            {
                if (msnTable.TryGetValue(msn, out user))
                    return user;
            }
            return null;
        }
        #endregion GetUserByMsn

        #region UpdateUser

        /// <summary>
        /// Writes the user's editable fields to the database; name and email are not sent. The
        /// in-memory lookups are not changed, so a changed MSN keeps its old msnTable entry.
        /// </summary>
        public bool UpdateUser(User user)
        {
            lock (this)
            {
                IDataParameters dataParameter = idp.PrepareCommandParamaters("P_Update_User");
                dataParameter["@P_User_ID"] = user.User_ID;
                dataParameter["@P_User_Image"] = user.User_Image;
                dataParameter["@P_User_Password"] = user.User_Password;
                dataParameter["@P_User_EMail_1"] = user.User_Email_1;
                dataParameter["@P_User_QQ"] = user.User_QQ;
                dataParameter["@P_User_Msn"] = user.User_Msn;
                dataParameter["@P_User_Address"] = user.User_Address;
                dataParameter["@P_User_Mobile"] = user.User_Mobile;
                dataParameter["@P_User_Phone"] = user.User_Phone;
                dataParameter["@P_User_Fax"] = user.User_Fax;
                dataParameter["@P_User_Other"] = user.User_Other;
                dataParameter["@P_User_Region_ID"] = user.User_Region_ID;
                dataParameter["@P_User_Signature"] = user.User_Signature;
                dataParameter["@P_User_Role"] = user.User_Role;
                dataParameter["@P_User_Score"] = user.User_Score;

                dataParameter["@P_User_Status"] = user.User_Status;
                dataParameter["@P_User_Status_Flags"] = user.User_Status_Flags;

                idp.ExecuteCommand("P_Update_User", dataParameter);

                if ((bool)dataParameter["@P_Result"] == false)
                {
                    Monitor.Trace(TraceLevel.Warning, this, "Update User in DB Fail {0}. {1}", user.User_ID, dataParameter["@P_Message"]);

                    return false;
                }
                
            }
            return true;

        }

        /// <summary>
        /// Sends only the ID and status flag; other fields are left as they are in the database.
        /// </summary>
        public bool UpdateUserStatus(User user)
        {
             
            lock (this)
            {
                IDataParameters dataParameter = idp.PrepareCommandParamaters("P_Update_User_Status");
                dataParameter["@P_User_ID"] = user.User_ID;
                dataParameter["@P_User_Status"] = user.User_Status;
                idp.ExecuteCommand("P_Update_User_Status", dataParameter);
                if ((bool)dataParameter["@P_Result"] == false)
                {
                    Monitor.Trace(TraceLevel.Warning, this, "Update User Status in DB Fail {0}", user.User_ID);

                    return false;
                }

               
            }
            return true;

            
        }
        #endregion UpdateUser
        #region GetUserDetail

        /// <summary>
        /// Returns the shared cached instance, not a clone, so changes made by the caller are
        /// visible to every other reader.
        /// </summary>
        public User GetUserDetail(int user_ID)
        {
           return this[user_ID];
        }
        #endregion GetUserDetail

        #region GetUserName

        /// <summary>
        /// Uses the same 1 to length-1 range as the ID indexer; returns null outside it or for an
        /// empty slot.
        /// </summary>
        public string GetUserName(int User_ID)
        {
            if (User_ID>0 && User_ID<suserArray.Length && suserArray[User_ID]!=null)
            {
                return suserArray[User_ID].User_Name;
            }
            return null;
        }
        #endregion GetUserName

        #region Friends
        /// <summary>
        /// Runs without the lock and touches only the database.
        /// </summary>
        public bool AddFriend(int user_ID,int friend_ID)
        {
            IDataParameters dataParameter = idp.PrepareCommandParamaters("P_Add_Friend");
            dataParameter["@P_User_ID"] = user_ID;
            dataParameter["@P_Friend_ID"] = friend_ID;
            idp.ExecuteCommand("P_Add_Friend", dataParameter);
            if ((bool)dataParameter["@P_Result"] == false)
            {
                Monitor.Trace(System.Diagnostics.TraceLevel.Error, this, "Add Friends fail {0},{1}", user_ID, friend_ID);
                return false;
            }
            return true;
        }

        public DataTable GetFriendList(int user_ID)
        {
            IDataParameters dataParameter = idp.PrepareCommandParamaters("P_Get_Friend_List");
            dataParameter["@P_User_ID"] = user_ID;
            DataTable friends = new DataTable();

            idp.ExecuteCommand("P_Get_Friend_List", dataParameter, friends);
            if ((bool)dataParameter["@P_Result"] == false)
            {
                Monitor.Trace(System.Diagnostics.TraceLevel.Error, this, "Get Friends fail {0}", user_ID);
                return null;
            }
            return friends;
        }
        #endregion
        #region 接口



        /// <summary>
        /// 得到或设置数据存取接口对象
        /// </summary>
        public IDataProvider DataProvider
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

        #region 索引器
        
        /// <summary>
        /// (0&lt;uid&lt;suserArray.Length)
        /// =userArray[uid]
        /// </summary>
        public User this[int uid]
        {
            // IDs of 0 or less, or beyond the array, give null rather than throwing.
            get
            {
                if (uid > 0 && uid < suserArray.Length)
                {
                    return suserArray[uid];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Lookup ignores case because names are keyed lowercased; a null userName throws
        /// NullReferenceException at ToLower.
        /// </summary>
        public User this[string userName]
        {
            get
            {
                if (nameTable.ContainsKey(userName.ToLower()))
                    return (User)nameTable[userName.ToLower()];
                return null;
            }
        }
        #endregion
        #endregion

        #region IDataAdapter 成员

       

        /// <summary>
        /// Disposing the provider also disposes its connection; the adapter must not be used
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            idp.Dispose();
        }
        #endregion
    }
}
