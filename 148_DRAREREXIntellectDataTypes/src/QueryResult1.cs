/*
 * Mutable holder pairing an integer with a string, with no validation.
 */
namespace DRAREREX.Intellect.DataTypes
{
    public class QueryResult1
    {
        public int A { get; set; }
        /// <summary>
        /// Stays null until assigned.
        /// </summary>
        public string B { get; set; }
    }
}
