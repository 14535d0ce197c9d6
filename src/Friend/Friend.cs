/*
 * Data object for one friend entry: a name, an id and an image string, each behind a plain get/set
 * property with no checks.
 */
namespace Quavazo.Friend
{
    public class Friend
    {
        string friend_Name;
        int friend_ID;
        string friend_Image;

        public Friend()
        {
        }

        public string Friend_Name
        {
            get { return friend_Name; }
            set { friend_Name = value; }
        }

        public int Friend_ID
        {
            get { return friend_ID; }
            set { friend_ID = value; }
        }

        public string Friend_Image
        {
            get { return friend_Image; }
            set { friend_Image = value; }
        }
    }
}
