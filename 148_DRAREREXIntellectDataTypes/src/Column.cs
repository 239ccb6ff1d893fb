/*
 * Describes a table column: its internal name, shown caption, width and the format strings used to
 * display and parse its values.
 */
namespace DRAREREX.Intellect.DataTypes
{
    public class Column 
    {
        private string _name;
        public  string Name 
        {
            get { return _name; }
            // DisplayName takes the first non-empty Name, and later renames leave it alone: Name
            // "Id" sets DisplayName "Id", then Name "Key" keeps "Id". Setting DisplayName after
            // Name overrides the default.
            set
            {
                if (string.IsNullOrEmpty(DisplayName))
                {
                    DisplayName = value;
                }
                _name = value;
            }
        }
        public  string DisplayName { get; set; }
        public  double Width { get; set; }
        public  string Format { get; set; }  
        public  string ParseFormat { get; set; }       
    }
}
