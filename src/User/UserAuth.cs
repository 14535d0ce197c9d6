/*
 * Data object holding a user's id, password, name and role number, each behind a get/set property
 * with no checks.
 */
namespace Quavazo.User
{
    public class UserAuth
    {
        int user_ID;
        public int User_ID
        {
            get { return user_ID; }
            set { user_ID = value; }
        }

        string user_Password;
        public string User_Password
        {
            get { return user_Password; }
            set { user_Password = value; }
        }

        string user_Name;
        public string User_Name
        {
            get { return user_Name; }
            set { user_Name = value; }
        }

        /// <summary>
        /// The role is a bare number; nothing here gives meaning to its values.
        /// </summary>
        int user_Role;
        public int User_Role
        {
            get { return user_Role; }
            set { user_Role = value; }
        }

        public UserAuth()
        { }
    }
}
