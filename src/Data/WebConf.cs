/*
 * Holds site settings in WebConf and reads key=value text files through IniFile. WebConf is a
 * plain bag of get/set properties with no checks and no loading of its own. IniFile parses the
 * whole file in its constructor into a hashtable. It then serves raw strings through its indexer
 * and typed values through Get and the Get* methods, each of which falls back to a default when
 * the key is missing or its text fails to parse.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace Quavazo.Data
{
    /// <summary>
    /// Every setter stores the value as given, with no range or null check, and every getter
    /// returns it unchanged.
    /// </summary>
    public class WebConf
    {
        int default_map_x;

        int default_map_y;

        int default_map_scale;

        string default_item_image;

        string default_user_image;

        string default_code;

        string default_smtp_ip;

        string default_smtp_username;

        string default_smtp_password;

        string default_admin_mail_sender;

        /// <summary>
        /// Request limits per minute and per hour, stored as given; nothing here checks one against
        /// the other.
        /// </summary>
        int minite_limit;
        int hour_limit;

        /// <summary>
        /// One string for many addresses; WebAntiSpam.AddWhiteNames accepts such a list separated
        /// by single spaces.
        /// </summary>
        string white_ip_list;

        int deamonCheckEmptiesHour;
        int deamonSleepMS;
        int deamonGetItemCount;

        int categoryTimeOutDays;
        int regionTimeOutDays;

        /// <summary>
        /// Numbers start at 0 and strings at null until a setter runs.
        /// </summary>
        public WebConf()
        {
        }

        public string White_IP_List
        {
            get
            {
                return white_ip_list;
            }
            set
            {
                white_ip_list = value;
            }
        }

        public int Minite_Limit
        {
            get
            {
                return minite_limit;
            }
            set
            {
                minite_limit = value;
            }
        }

        public int Hour_Limit
        {
            get
            {
                return hour_limit;
            }
            set
            {
                hour_limit = value;
            }
        }

        public string Default_Admin_Mail_Sender
        {
            get
            {
                return default_admin_mail_sender;
            }
            set
            {
                default_admin_mail_sender = value;
            }
        }

        public string Default_Smtp_IP
        {
            get
            {
                return default_smtp_ip;
            }
            set
            {
                default_smtp_ip = value;
            }
        }

        public string Default_Smtp_Username
        {
            get
            {
                return default_smtp_username;
            }
            set
            {
                default_smtp_username = value;
            }
        }

        /// <summary>
        /// Stored and returned as plain text, like every other string here.
        /// </summary>
        public string Default_Smtp_Password
        {
            get
            {
                return default_smtp_password;
            }
            set
            {
                default_smtp_password = value;
            }
        }

        public int Default_Map_X
        {
            get
            {
                return default_map_x;
            }
            set
            {
                default_map_x = value;
            }
        }

        public int Default_Map_Y
        {
            get
            {
                return default_map_y;
            }
            set
            {
                default_map_y = value;
            }
        }

        public int Default_Map_Scale
        {
            get
            {
                return default_map_scale;
            }
            set
            {
                default_map_scale = value;
            }
        }

        public string Default_User_Image
        {
            get
            {
                return default_user_image;
            }
            set
            {
                default_user_image = value;
            }
        }

        public string Default_Item_Image
        {
            get
            {
                return default_item_image;
            }
            set
            {
                default_item_image = value;
            }
        }

        public string Default_Code
        {
            get
            {
                return default_code;
            }
            set
            {
                default_code = value;
            }
        }

        public int DeamonCheckEmptiesHour
        {
            get
            {
                return deamonCheckEmptiesHour;
            }
            set
            {
                deamonCheckEmptiesHour = value;
            }
        }
        public int DeamonSleepMS
        {
            get
            {
                return deamonSleepMS;
            }
            set
            {
                deamonSleepMS = value;
            }
        }
        public int DeamonGetItemCount
        {
            get
            {
                return deamonGetItemCount;
            }
            set
            {
                deamonGetItemCount = value;
            }
        }
        public int CategoryTimeOutDays
        {
            get
            {
                return categoryTimeOutDays;
            }
            set
            {
                categoryTimeOutDays = value;
            }
        }
        public int RegionTimeOutDays
        {
            get
            {
                return regionTimeOutDays;
            }
            set
            {
                regionTimeOutDays = value;
            }
        }
    }

    /// <summary>
    /// Reads the file once, in the constructor; later edits to the file are not seen.
    /// </summary>
    public class IniFile
    {
        private Hashtable ht; //To get key-value couple.
        /// <summary>
        /// Uses ';' as the comment marker.
        /// </summary>
        public IniFile(string file) : this(file, ';') { }

        /// <summary>
        /// Each line is cut at the first comment marker and then split at its first '='; for
        /// example 'port = 80 ; web' becomes key 'port' and value '80'.
        /// </summary>
        public IniFile(string file, char commentPrefix)
        {
            ht = new Hashtable();  
            StreamReader sr = new StreamReader(file, System.Text.Encoding.Default);
            try
            {
                string sLine;
                while((sLine = sr.ReadLine()) != null)
                {
                    int i = sLine.IndexOf(commentPrefix);
                    if (i >=0)
                    {
                        sLine = sLine.Substring(0, i);
                    }
                    i = sLine.IndexOf('=');
                    // Requires a key of at least one character, so lines with no '=' or starting
                    // with '=' are skipped; a later '=' stays in the value, so 'a=b=c' gives key
                    // 'a' and value 'b=c'.
                    if (i > 0)
                    {
                        // A key seen twice makes Hashtable.Add throw ArgumentException, which
                        // aborts loading; the finally still closes the reader.
                        ht.Add(sLine.Substring(0,i).Trim(), sLine.Substring(i + 1).Trim());
                    }
                }
            }
            finally
            {
                sr.Close();
            }
        }

        //Get the value of the key from hashtable.
        public string this[string key]
        {
            get
            {
                // A missing key gives null, since Hashtable returns null for it; the catch only
                // turns the exception from a null key into string.Empty.
                try
                {
                    return (string)ht[key];
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Dispatches on the requested type and returns the boxed result of the matching Get* call,
        /// so a caller casts it back, e.g. (int)Get("port", typeof(int)). Single is not a handled
        /// type and yields null like any other unhandled type.
        /// </summary>
        public object Get(string key, Type type)
        {
            if (key == null || type == null)
            {
                // Thrown before any lookup when either argument is null.
                throw new ArgumentNullException();
            }
            else if (type == typeof(string))
            {
                return this[key];
            }
            else if (type == typeof(Int32))
            {
                return GetInt(key);
            }
            else if (type == typeof(Double))
            {
                return GetDouble(key);
            }
            else if (type == typeof(bool))
            {
                return GetBoolean(key);
            }
            else if (type == typeof(DateTime))
            {
                return GetDateTime(key);
            }
            else if (type == typeof(TimeSpan))
            {
                return GetTimeSpan(key);
            }
            else if (type.IsEnum)
            {
                // Enum.Parse takes a member name or a number; a missing key or unknown name is
                // caught and gives null rather than a default member.
                try
                {
                    return Enum.Parse(type, this[key]);
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }

        //These functions below parse the value of a key, falling back to a default.
        public int GetInt(string key)
        {
            // A missing key passes null to int.Parse, which throws, so missing and malformed text
            // both give 0; for example '42' gives 42 and '4x' gives 0. Parsing follows the current
            // culture.
            try
            {
                return int.Parse(this[key]);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Same pattern as GetInt, with 0 as the fallback.
        /// </summary>
        public float GetSingle(string key)
        {
            try
            {
                return float.Parse(this[key]);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Separators follow the current culture, so '1.5' fails on a culture that uses a decimal
        /// comma and returns 0.
        /// </summary>
        public double GetDouble(string key)
        {
            try
            {
                return Double.Parse(this[key]);
            }
            catch
            {
                return 0;
            }
        }

        public bool GetBoolean(string key)
        {
            try
            {
                // Boolean.Parse accepts 'True' or 'False' in any letter case; anything else, or a
                // missing key, gives false.
                return Boolean.Parse(this[key]);
            }
            catch
            {
                return false;
            }
        }

        public DateTime GetDateTime(string key)
        {
            try
            {
                // Trim on a missing key's null throws NullReferenceException, which is caught as
                // well, so the result is DateTime.MinValue.
                return DateTime.Parse(this[key].Trim());
            }
            catch
            {
                return DateTime.MinValue;
            }
        }

        public TimeSpan GetTimeSpan(string key)
        {
            try
            {
                // Text such as '01:30:00' gives 90 minutes; a failure gives TimeSpan.Zero.
                return TimeSpan.Parse(this[key]);
            }
            catch
            {
                return TimeSpan.Zero;
            }
        }
    }
}
