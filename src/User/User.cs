/*
 * Holds one user's account, contact, map and status data as a mutable object with plain
 * properties, plus a few derived views. User_Status_Flags is a bit field: private helpers set or
 * test a single bit, and User_Msn_Active maps to bit 0. User_IP_Safe masks the last two parts of a
 * dotted address, User_Other adds an http scheme when one is missing, and IsRobot classifies users
 * by ID range. Clone makes a shallow copy; because every field is a string or a value type, the
 * copy shares only immutable strings.
 */
using System;

namespace Quavazo.User
{
    public class User:ICloneable
    {
		private int user_ID;
		private string user_Email;
		private string user_Password;
        private string user_name;
        private int user_score;
        private string user_Email1;
        private int user_Role;
        private string user_Msn;
        private string user_QQ;
        private string user_Mobile;
        private string user_Phone;
        private string user_Fax;
        private string user_Address;
        private DateTime user_Login_DateTime;
        private DateTime user_Creation_DateTime;
        private int user_Item_Number;
        private string user_Signature;
        private int user_Region_ID;
        private string user_IP;
        private string user_Image;
        private string user_Other;
        private int user_Login_Times;
        private bool user_Status;
        private int user_Map_X;
        private int user_Map_Y;
        private int user_Map_Scale;
        private bool user_Map_flag;

        /// <summary>
        /// Bit i holds flag i; bit 0 is the MSN-active flag, and the remaining bits are stored and
        /// sent to the database unchanged.
        /// </summary>
        private int user_Status_Flags;

        /// <summary>
        /// 状态扩展位
        /// </summary>
        public int User_Status_Flags
        {
            get
            {
                return user_Status_Flags;
            }
            set
            {
                user_Status_Flags = value;
            }
        }

        /// <summary>
        /// 设置状态位
        /// </summary>
        /// <param name="value">设置布尔值，true为1，否则为0</param>
        /// <param name="i">设置哪一位</param>
        private void SetOneUser_Status_Flags(bool value, int i)
        {
            // 得到二进制的第i位不为0的数 
            i = 1 << i;
            // 设置状态字各个位
            // & bitwise AND(按位与);  | bitwise OR(按位或);
            user_Status_Flags = user_Status_Flags & ~i | (value ? i : 0);
        }
        /// <summary>
        /// 得到状态为
        /// </summary>
        /// <param name="i">得到第几位的状态</param>
        /// <returns></returns>
        private bool GetOneUser_Status_Flags(int i)
        {
            // Example: with flags 5 (binary 101), i = 2 gives 5 & 4 = 4, so true; i = 1 gives 0,
            // so false. C# masks an int shift count to its low five bits, so i = 32 tests bit 0.
            return (user_Status_Flags & (1 << i)) != 0;
        }


        /// <summary>
        /// Setting true on flags 4 clears bit 0 and then ORs in 1, giving 5; setting false on 5
        /// gives 4, and the other bits are untouched.
        /// </summary>
        public bool User_Msn_Active
        {
            get { return GetOneUser_Status_Flags(0); }
            set { SetOneUser_Status_Flags(value, 0); }
        }



        /// <summary>
        /// Only the map scale (5) and map flag get explicit defaults; the other fields keep null,
        /// 0, false or DateTime.MinValue.
        /// </summary>
        public User()
        {
            user_Map_Scale = 5;
            user_Map_flag = false;

        }

        /// <summary>
        /// Every ID up to 300 counts, including 0 and negative values, so a new User counts as a
        /// robot until its ID is assigned.
        /// </summary>
        public bool IsRobot
        {
            get
            {
                return user_ID <= 300;
            }
        }

        public int User_Login_Times
        {
            get
            {
                return user_Login_Times;
            }
            set
            {
                user_Login_Times = value;
            }
        }



        /// <summary>
        /// UserAdapter uses this value directly as the index of the user in its in-memory array.
        /// </summary>
        public int User_ID
        {
            set
            {
                user_ID = value;
            }
            get
            {
                return user_ID;
            }
        }
   
        public string User_Image
        {
            set
            {
                user_Image = value;
            }
            get
            {
                return user_Image;
            }
        }

        /// <summary>
        /// UserAdapter keys its name lookup by the lowercased value, so names differing only in
        /// case collide.
        /// </summary>
        public string User_Name
        {
            set
            {
                user_name = value;
            }
            get
            {
                return user_name;
            }
        }

        public string User_Password
        {
            set
            {
                user_Password = value;
            }
            get
            {
                return user_Password;
            }
        }

        /// <summary>
        /// UserAdapter keys its email lookup by the exact value, so the comparison is
        /// case-sensitive.
        /// </summary>
        public string User_Email
        {
            set
            {
                user_Email = value;
            }
            get
            {
                return user_Email;
            }
        }

        /// <summary>
        /// UserAdapter.AdjustUserScore adds a delta here only after the database update succeeds.
        /// </summary>
        public int User_Score
        {
            set
            {
                user_score = value;
            }
            get
            {
                return user_score;
            }
        }

        public string User_Email_1
        {
            set
            {
                user_Email1 = value;
            }
            get
            {
                return user_Email1;
            }
        }

        public int User_Role
        {
            set
            {
                user_Role = value;
            }
            get
            {
                return user_Role;
            }
        }

        public string User_Msn
        {
            set
            {
                user_Msn = value;
            }
            get
            {
                return user_Msn;
            }
        }

        public string User_QQ
        {
            set
            {
                user_QQ = value;
            }
            get
            {
                return user_QQ;
            }
        }

        public string User_Mobile
        {
            set
            {
                user_Mobile = value;
            }
            get
            {
                return user_Mobile;
            }
        }

        public string User_Phone
        {
            set
            {
                user_Phone = value;
            }
            get
            {
                return user_Phone;
            }
        }

        public string User_Fax
        {
            set
            {
                user_Fax = value;
            }
            get
            {
                return user_Fax;
            }
        }

        public string User_Address
        {
            set
            {
                user_Address = value;
            }
            get
            {
                return user_Address;
            }
        }

        public DateTime User_Login_DateTime
        {
            set
            {
                user_Login_DateTime = value;
            }
            get
            {
                return user_Login_DateTime;
            }
        }

        public DateTime User_Creation_DateTime
        {
            set
            {
                user_Creation_DateTime = value;
            }
            get
            {
                return user_Creation_DateTime;
            }
        }

        public int User_Item_Number
        {
            set
            {
                user_Item_Number = value;
            }
            get
            {
                return user_Item_Number;
            }
        }

        public string User_Signature
        {
            set
            {
                user_Signature = value;
            }
            get
            {
                return user_Signature;
            }
        }

        public int User_Region_ID
        {
            set
            {
                user_Region_ID = value;
            }
            get
            {
                return user_Region_ID;
            }
        }

        public string User_IP_Safe
        {
            get
            {
                string ip = user_IP ?? string.Empty;
                int sub_str = 0;//记录第二个点的位置；
                int count = 0;//统计“.”出现的次数。
                // The loop skips the first and last characters, so a leading or trailing dot is
                // not counted.
                for (int i = 1; i < ip.Length - 1; i++)
                {
                    if (ip[i] == '.')
                    {
                        count++;
                        if (count == 2)
                            sub_str = i;//取得第二个点的位置，用于截取用。
                    }
                }
                // A value with more than three interior dots is left unmasked as well.
                if (count == 3)
                {
                    return ip.Substring(0, sub_str) + ".*.*";
                }
                else
                {
                    return ip;
                }
            }
        }

        /// <summary>
        /// The raw stored address, which can be null; User_IP_Safe is the masked view.
        /// </summary>
        public string User_IP
        {
            set
            {
                user_IP = value;
            }
            get
            {
                return user_IP;
            }
        }

        public string User_Other
        {
            set
            {
                user_Other = value;
            }
            get
            {
                if (user_Other != null && user_Other.Length != 0)
                {
                    if (user_Other.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                    {
                        return user_Other;
                    }
                    else
                    {
                        return "http://" + user_Other;
                    }
                }
                else
                    return string.Empty;
            }
        }

        public bool User_Status
        {
            set
            {
                user_Status = value;
            }
            get
            {
                return user_Status;
            }
        }

        public int User_Map_X
        {
            set
            {
                this.user_Map_X = value;
            }
            get
            {
                return user_Map_X;
            }
        }

        public int User_Map_Y
        {
            set
            {
                this.user_Map_Y = value;
            }
            get
            {
                return user_Map_Y;
            }
        }

        /// <summary>
        /// Starts at 5 from the constructor; loading from the database overwrites it.
        /// </summary>
        public int User_Map_Scale
        {
            set
            {
                this.user_Map_Scale = value;
            }
            get
            {
                return user_Map_Scale;
            }
        }

        public bool User_Map_Flag
        {
            get
            {
                return user_Map_flag;
            }
            set
            {
                user_Map_flag = value;
            }
        }

        #region ICloneable 成员

        /// <summary>
        /// The clone is separate from the instance held by UserAdapter, so changing it does not
        /// alter the cached user.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion
    }
}
