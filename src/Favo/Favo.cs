/*
 * Holds four integer ids: its own, a user's, a region's and a category's. Each is exposed through
 * a property that reads or writes its backing field unchanged, so any int value, including a
 * negative one, is accepted.
 */
namespace Quavazo.Favo
{
    public class Favo
    {

        /// <summary>
        /// Every id starts at zero. An object read before its setters run reports zero for all four
        /// ids.
        /// </summary>
        private int favo_id = 0;
        int user_id = 0;
        int region_id = 0;
        int category_id = 0;

        public int Region_ID
        {
            get
            {
                return this.region_id;
            }
            set
            {
                this.region_id = value;
            }
        }
        public int Category_ID
        {
            get
            {
                return this.category_id;
            }
            set
            {
                this.category_id = value;
            }
        }
        public int Favo_ID
        {
            get
            {
                return this.favo_id;
            }
            set
            {
                this.favo_id = value;
            }
        }
        public int User_ID
        {
            get
            {
                return this.user_id;
            }
            set
            {
                this.user_id = value;
            }
        }

    }
}
