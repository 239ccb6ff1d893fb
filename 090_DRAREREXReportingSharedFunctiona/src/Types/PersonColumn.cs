/*
 * Pairs a person column's name with its description; the parameterless constructor leaves both
 * null.
 */
namespace DRAREREX.Reporting.SharedFunctionality.Types
{
    public class PersonColumn
    {
        public PersonColumn()
        {

        }

        public PersonColumn(string name, string description)
        {
            this.Name = name;
            this.Description = description;
        }

        public string Name { get; set; }
        public string Description { get; set; }
        
    }
}
