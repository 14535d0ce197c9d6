
/*
 * Holds one advertisement's link, image link, title and description; assigning null to Des stores
 * an empty string, though a Des never assigned still reads null.
 */
namespace Quavazo.Advertising
{
    public struct Ad
    {
        public string Url;
        public string Image_Url;
        public string Title;
        
        private string des;
        public string Des
        {
            get
            {
                return des;
            }
            set
            {
                if (value != null)
                {
                    des = value;
                }
                else
                {
                    des = "";
                }
            }
        }
        
    }

}
