/*
 * Holds one row linking a person and card to an access object; setting the object name also fills
 * a display text for the access level.
 */
using DRAREREX.Localization;

namespace DRAREREX.Intellect.AccessManager.Models
{
    public class UsersOfAccessLevelsData
    {
        private string _objectName { get; set; }
        public string AccessLevels { get; set; }
        public string ObjectName {
            get { return _objectName; } 
            set { 
                _objectName = value; 
                // For example, "*" gives the localized "full" text from the "Shared" section, "-"
                // gives "forbidden", and "Lobby" is copied unchanged. Assigning AccessLevels
                // directly later replaces this value until ObjectName is set again.
                if (value == "*") AccessLevels = SharpShooterMultiLanguage.GetInstance().GetString("Shared", "full");
                else if (value == "-") AccessLevels = SharpShooterMultiLanguage.GetInstance().GetString("Shared", "forbidden");
                else AccessLevels = value;
            }
        }
        public string ObjectId { get; set; }
        public string PersonFullName { get; set; }
        public string Tabnum { get; set; }
        public string CardNumber { get; set; }
        public string ExpiredDate { get; set; }
        public string DepartmentName { get; set; }

        /// <summary>
        /// Keys must match exactly, including case. An unknown key such as "objectname" returns an
        /// empty string, and any new property needs its own case here to be readable.
        /// </summary>
        public string this[string property]
        {
            get
            {
                switch (property)
                {
                    case "AccessLevels":
                        return AccessLevels;
                    case "ObjectName":
                        return ObjectName;
                    case "ObjectId":
                        return ObjectId;
                    case "PersonFullName":
                        return PersonFullName;
                    case "Tabnum":
                        return Tabnum;
                    case "CardNumber":
                        return CardNumber;
                    case "ExpiredDate":
                        return ExpiredDate;
                    case "DepartmentName":
                        return DepartmentName;
                    default:
                        return "";
                }
            }
        }
    }
}
