/*
 * Data object for a user's id, email and name, set by the constructor and changeable through its
 * properties.
 */
namespace Quavazo.User
{
    public class UserNode
    {
        int user_ID;
        string user_Email;
        string user_Name;

        public UserNode(int user_ID, string user_Email, string user_Name)
        {
            this.user_Email = user_Email;
            // Goes through the setter while the others write fields directly; both store the value
            // unchanged.
            this.User_Name = user_Name;
            this.user_ID = user_ID;
        }

        public int User_ID
        {
            get { return user_ID; }
            set { user_ID = value; }
        }

        public string User_Name
        {
            get { return user_Name; }
            set { user_Name = value; }
        }

        public string User_Email
        {
            get { return user_Email; }
            set { user_Email = value; }
        }
    }
}
