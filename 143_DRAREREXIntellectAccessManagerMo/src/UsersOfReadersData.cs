/*
 * Describes one reader-type object row: its name, type, id and department, the persons tied to it
 * both as a single string and as a list of string arrays, and a row number.
 */
using DRAREREX.Intellect.DataTypes.Enums;
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.Intellect.DataTypes.TableModels;
using System.Collections.Generic;

namespace DRAREREX.Intellect.AccessManager.Models
{
    public class UsersOfReadersData 
    {
        public UsersOfReadersData()
        {
        }        

        public string ObjectName { get; set; }
        public string ObjectType { get; set; }
        public string Persons { get; set; }
        public List<string[]> PersonsArray { get; set; }

        public string Department { get; set; }
        public string DepartmentId { get; set; }

        public int LineNumber { get; set; }

        public string ObjectId { get; set; }
    }
}
