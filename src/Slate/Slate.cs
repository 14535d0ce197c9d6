/*
 * Plain holder for one comment: get/set properties over private fields, with no checks or defaults
 * beyond the field defaults.
 */
using System;

namespace Quavazo.Slate
{
    /// <summary>
    /// Plain holder for one comment on an item, filled by SlateAdapter.
    /// </summary>
    public class Slate
    {
        int slate_ID;
        int slate_Opinion;
        string slate_Text;
        int slate_User_ID;
        int slate_Item_ID;
        DateTime item_Creation_DateTime;
        DateTime slate_Creation_DateTime;

        public Slate()
        {
        }

        public int Slate_ID
        {
            get { return slate_ID; }
            set { slate_ID = value; }
        }

        /// <summary>
        /// Kept as a plain int; the tests post opinions 1 and 2.
        /// </summary>
        public int Slate_Opinion
        {
            get { return slate_Opinion; }
            set { slate_Opinion = value; }
        }

        public string Slate_Text
        {
            get { return slate_Text; }
            set { slate_Text = value; }
        }

        public int Slate_User_ID
        {
            get { return slate_User_ID; }
            set { slate_User_ID = value; }
        }

        public int Slate_Item_ID
        {
            get { return slate_Item_ID; }
            set { slate_Item_ID = value; }
        }

        /// <summary>
        /// Holds the creation time of the item the comment is on, not the comment's own; the tests
        /// compare it with Item_Creation_DateTime of the item.
        /// </summary>
        public DateTime Item_Creation_DateTime
        {
            get { return item_Creation_DateTime; }
            set { item_Creation_DateTime = value; }
        }

        public DateTime Slate_Creation_DateTime
        {
            get { return slate_Creation_DateTime; }
            set { slate_Creation_DateTime = value; }
        }
    }
}
