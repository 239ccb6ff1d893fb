/*
 * Holds a column's name, its numeric width and a format string.
 */
namespace DRAREREX.Reporting.PeopleCounterPlugin.Classes
{
    public class Column
    {
        public string Name { get; set; }
        public double Width { get; set; }
        public string Format { get; set; }
        
    }
}
