/*
 * Holds one item listing as get/set properties over private fields, with a few derived values.
 * Item_Image falls back to a default image shared by all items. Item_User is resolved on each read
 * through Core.GetUser from the stored user ID. RND turns the creation time into an int.
 */
using System;
using Quavazo.ORM;
using Quavazo.User;
using Quavazo.Slate;

namespace Quavazo.Item
{
    public class Item
    {
        /// <summary>
        /// Every field starts at its default: 0, false, null, or DateTime.MinValue for the times.
        /// </summary>
        public Item()
        { }

        private string item_Name;
        private string item_Des;
        private string item_Image;
        private int item_ID;
        private decimal item_Price;
        private int item_Number;
        private int item_Category_ID;
        private int item_Region_ID;
        private int item_Style;
        private bool item_Type;
        private int item_Hit_Number;
        /// <summary>
        /// A public field with no property wrapper, unlike the other counters.
        /// </summary>
        public int item_Day_Hit_Number;
        private int item_User_ID;
        private DateTime item_Creation_DateTime;
        private DateTime item_Dispose_DateTime;

        private string item_IP;
        private int item_User_Flag;
        private bool item_Status;
        private int item_Map_X;
        private int item_Map_Y;
        private int item_Map_Scale;
        private bool item_Map_flag;
        private int item_Input_Type;
        /// <summary>
        /// Static, so it is shared by all items; it is null until it is assigned.
        /// </summary>
        public static string DefaultItemImage;

        /// <summary>
        /// Ticks modulo int.MaxValue always fits in an int. For example, 2147483650 ticks gives 3.
        /// Items with the same creation time get the same value, and an unset time gives 0.
        /// </summary>
        public int RND
        {
            get
            {
                return (int)(item_Creation_DateTime.Ticks % int.MaxValue);
            }
        }
        public int Item_Input_Type
        {
            get { return item_Input_Type; }
            set { item_Input_Type = value; }
        }

        public bool Item_Status
        {
            get { return item_Status; }
            set { item_Status = value; }
        }

        public int Item_ID
        {
            get { return item_ID; }
            set { item_ID = value; }
        }
        public int Item_Category_ID
        {
            get { return item_Category_ID; }
            set { item_Category_ID = value; }
        }
        public int Item_Region_ID
        {
            get { return item_Region_ID; }
            set { item_Region_ID = value; }
        }
        public string Item_Name
        {
            get { return item_Name; }
            set { item_Name = value; }
        }
        public string Item_Des
        {
            get { return item_Des; }
            set { item_Des = value; }
        }
        public string Item_Image
        {
            get 
            {
                // Writes the default into the field on the first read. After that, a later change
                // to DefaultItemImage does not reach this item unless Item_Image is set to null
                // again.
                if (item_Image == null) item_Image = DefaultItemImage;
                return item_Image; 
            }
            set { item_Image = value; }
        }
        public decimal Item_Price
        {
            get { return item_Price; }
            set { item_Price = value; }
        }
        public int Item_Number
        {
            get { return item_Number; }
            set { item_Number = value; }
        }
        public int Item_Hit_Number
        {
            get { return item_Hit_Number; }
            set { item_Hit_Number = value; }
        }
        public DateTime Item_Creation_DateTime
        {
            get { return item_Creation_DateTime; }
            set { item_Creation_DateTime = value; }
        }
        public DateTime Item_Dispose_DateTime
        {
            get { return item_Dispose_DateTime; }
            set { item_Dispose_DateTime = value; }
        }
        public int Item_Style
        {
            get { return item_Style; }
            set { item_Style = value; }
        }
        public bool Item_Type
        {
            get { return item_Type; }
            set { item_Type = value; }
        }
        /// <summary>
        /// Nothing is cached: each read calls Core.GetUser again.
        /// </summary>
        public Quavazo.User.User Item_User
        {
            get
            {
                return Core.GetUser(item_User_ID);
            }
            set
            {
                // Only the ID is kept; a null value throws NullReferenceException.
                item_User_ID = value.User_ID;
            }
        }
        /// <summary>
        /// Shares its field with Item_User, so setting either one changes both.
        /// </summary>
        public int Item_User_ID
        {
            get { return item_User_ID; }
            set { item_User_ID = value; }
        }
        public string Item_IP
        {
            get { return item_IP; }
            set { item_IP = value; }
        }
        public int Item_User_Flag
        {
            get { return item_User_Flag; }
            set { item_User_Flag = value; }
        }
        public int Item_Map_X
        {
            get { return item_Map_X; }
            set { item_Map_X = value; }
        }
        public int Item_Map_Y
        {
            get { return item_Map_Y; }
            set { item_Map_Y = value; }
        }
        public int Item_Map_Scale
        {
            get { return item_Map_Scale; }
            set { item_Map_Scale = value; }
        }
        public bool Item_Map_Flag
        {
            get { return item_Map_flag; }
            set { item_Map_flag = value; }
        }
    }
}
