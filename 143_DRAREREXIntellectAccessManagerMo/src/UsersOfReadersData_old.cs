/*
 * Extends PersonData into a row tying a person to an object by name, type and id, with a line
 * number. The copy constructor fills the instance from existing PersonData, and a string indexer
 * maps a fixed set of column keys to person fields.
 */
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.Intellect.DataTypes.TableModels;
using System;
using System.Linq;

namespace DRAREREX.Intellect.AccessManager.Models
{
    public class UsersOfReadersData_old: PersonData
    {
        public UsersOfReadersData_old(PersonData data)
        {
            data.CopyAll(this);
        }

        public UsersOfReadersData_old():base()
        {
        }

        public string ObjectName { get; set; }
        public string ObjectType { get; set; }


        

        public string PersonId { get; set; }

        /// <summary>
        /// Declared without override, so calls through a PersonData reference reach the base
        /// indexer, not this one; keys match case-sensitively.
        /// </summary>
        public string this[string property]

        {



            get
            {
                switch (property)
                {
                    case "AutoNumber":
                        return AutoNumber;
                    case "Auto":
                        return Auto;
                    case "Patronymic":
                        return Patronymic;
                    case "PersonId":
                        // Reads the inherited Id, not the PersonId property declared on this
                        // class.
                        return Id;
                    case "FullName":
                        return FullName;
                    case "Surname":
                        return Surname;
                    case "Name":
                        return Name;
                    case "Tabnum":
                        return TabNum;
                    case "CardNumber":
                        return CardNumber;
                    case "CardExpiryDate":
                        return CardExpiryDate;
                    case "DepartmentName":
                        return DepartmentName;
                    case "IsLockedText":
                        return IsLockedText;
                    case "AccessLevels":

                        // Two levels named A and B give "A,B"; no levels give an empty string.
                        return String.Join(",", Levels.Select(s => s.Name));

                    default:
                        // Keys not listed, including ObjectName, ObjectType, LineNumber and
                        // ObjectId, give an empty string.
                        return "";
                }

            }


        }

        public int LineNumber { get; set; }

        public string ObjectId { get; set; }
    }
}
