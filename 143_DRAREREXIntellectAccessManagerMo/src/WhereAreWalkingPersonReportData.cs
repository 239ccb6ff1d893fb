/*
 * Builds one row of a report on where persons passed: PersonData plus the passage point, reader,
 * photo, event time and raw event fields. Read-only properties turn those raw fields into display
 * text: action into enter or exit, param3 into a card number, param2 into temperature and evasion,
 * and param0 into temperature and mask state, taking captions from SharpShooterMultiLanguage. The
 * indexer lets report columns fetch values by key, asking the PersonData indexer first and using
 * its own switch only when that returns null or empty.
 */
using DRAREREX.Intellect.DataTypes.Enums;
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Intellect.PeopleCounter.classes;
using DRAREREX.Localization;
using System;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;

namespace DRAREREX.Intellect.AccessManager.Models
{
    public class WhereAreWalkingPersonReportData : PersonData
    {

        public int LineNumber { get; set; }

        public string PassagePoint { get; set; }

        public string Reader { get; set; }
        public string ReaderParent { get; set; }

        public Image PhotoPass { get; set; }

        public DateTime DateAndTime { get; set; }

        /// <summary>
        /// param2 is read as two parts split by ';', the first a temperature and the second an
        /// evasion code, for example "36.6;3"; param0 is searched for a mask tag and a degree sign,
        /// and param3 holds the card text.
        /// </summary>
        public string param2 { set; get; }
        public string param3 { set; get; }
        public string param0 { set; get; }


        public string action { set; get; }
        /// <summary>
        /// ACCESS_IN is tested before ACCESS_OUT as a substring, so an action containing both gives
        /// Enter; null or neither gives "_".
        /// </summary>
        public string EnterExit
        {
            get
            {
                if (action == null)
                {
                    return "_";
                }
                else if (action.Contains("ACCESS_IN"))
                    return SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Enter");
                else if (action.Contains("ACCESS_OUT"))
                    return SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Exit");
                else
                    return "_";

            }
        }

        /// <summary>
        /// Date and Time both return the whole DateAndTime value unchanged.
        /// </summary>
        public DateTime Date { get { return DateAndTime; } }
        public DateTime Time { get { return DateAndTime; } }

        public string GetPassCardOrNumber
        {
            get
            {
                // When param3 starts with a bracketed prefix, the text after the first ')' is
                // returned trimmed, for example "(X) 12345" gives "12345". A null param3 is
                // returned as is.
                if (param3 == null || !param3.StartsWith("("))
                {
                    return param3;
                }
                else
                {
                    return param3.Substring(param3.IndexOf(')') + 1).Trim();
                }

            }
        }



        /// <summary>
        /// Получение подписи отклонения в градусах
        /// </summary>
        public string EvasionDisplayName
        {

            get
            {
                // Traced: "36.6;3" splits into two parts, "3" parses to 3, which lies in 1 to 6,
                // so the display name of Evasion 3 under the PeopleCounter key is returned.
                if (!string.IsNullOrEmpty(param2))
                {
                    string[] pstr = param2.Split(new[] { ';' });
                    if (pstr.Length == 2)
                    {
                        // The pattern also matches decimals and text that merely contains a
                        // number, so such input is rejected by int.TryParse below.
                        Regex regex = new Regex(@"-?\d+(?:\.\d+)?");
                        int eva;
                        if (regex.IsMatch(pstr[1]) && int.TryParse(pstr[1], out eva))
                        {
                            if (eva >0 && eva <7) { 
                            return ((Evasion)eva).DisplayName("PeopleCounter");
                            }
                        }
                    }
                }
                
                    // Reached when param2 is empty, has other than two parts, or its second part
                    // is not an integer from 1 to 6; the mask state then stands in.
                    return IsMaskWearing;

                


            }
        }

        /// <summary>
        /// Температура датчика прохода
        /// </summary>
        public string Temperature
        {
            get
            {

                // When param2 is non-empty, param0 is never consulted, even if param2 yields no
                // temperature; the result is then the Unknow caption.
                if (!string.IsNullOrEmpty(param2))
                {
                    string[] pstr = param2.Split(new[] { ';' });
                    if (pstr.Length == 2)
                    {
                        Regex regex = new Regex(@"-?\d+(?:\.\d+)?");
                        if (regex.IsMatch(pstr[0]))
                        {
                            // The number is parsed with a dot separator but formatted back with
                            // the current culture, so 36.6 can print as 36,6 before the Gr
                            // caption.
                            double temp = double.Parse(pstr[0], CultureInfo.InvariantCulture);
                            return $"{temp}{SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Gr")}";
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(param0))
                {
                    // Takes up to 7 characters after the first comma. If param0 has no comma this
                    // starts at index 0, and a shorter string gives fewer characters.
                    if (param0.IndexOf('°') > 0)
                    {
                        // The degree sign must sit after position 0. Traced: "Mask: yes,36.6°C"
                        // has its comma at 9, so start is 10 and the 6 remaining characters
                        // "36.6°C" are returned.
                        int start = Math.Abs(param0.IndexOf(',') + 1);
                        string temp = param0.Substring(start, Math.Min(7, param0.Length - start));
                        return $"{temp}";
                    }
                }

                return SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Unknow");
            }
        }

        public string IsMaskWearing
        {
            get
            {
                if (!string.IsNullOrEmpty(param0))
                {
                    // A whitespace then exactly two lowercase letters then a comma, such as "Mask:
                    // no,", gives the no caption; three, such as "Mask: yes,", gives yes. The two
                    // patterns cannot match the same tag, and any other param0 falls to Unknow.
                    if (Regex.IsMatch(param0, @"Mask:\s[a-z]{2},"))
                    {
                        return SharpShooterMultiLanguage.GetInstance().GetString("AccessManager/WhereAreWalkingPerson", "no");
                    }
                    else if (Regex.IsMatch(param0, @"Mask:\s[a-z]{3},"))
                    {
                        return SharpShooterMultiLanguage.GetInstance().GetString("AccessManager/WhereAreWalkingPerson", "yes");
                    }
                }
                return SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Unknow");
            }
        }

        public override string this[string property]

        {


            get
            {
                // Any non-empty answer from the PersonData indexer wins, so the local cases,
                // including the "-" defaults below, only apply to keys the base leaves empty.
                string baseProp = base[property];
                if (string.IsNullOrEmpty(baseProp))
                    switch (property)
                {
                    case "LineNumber":
                        return LineNumber.ToString();
                    case "Id":
                        return Id.ToString();
                    case "Surname":
                        return Surname;
                    case "Name":
                        return Name;
                    case "Patronymic":
                        return Patronymic;
                    case "FullName":
                        return FullName;
                    case "DepartmentId":
                        return DepartmentId.ToString();
                    case "DepartmentName":
                        return DepartmentName;
                    case "ParentDepartmentName":
                        // ParentDepartmentName is served from RootDepartmentName.
                        return RootDepartmentName;
                    case "Phone":
                        return Phone;
                    case "CardCreatedDate":
                        // An empty or null card creation date shows as "-".
                        if (string.IsNullOrEmpty(CardCreatedDate))
                            return "-";
                        return CardCreatedDate;
                    case "CardNumber":
                        return CardNumber;
                    case "CardCode":
                        return CardCode;
                    case "AccessLevels":
                        // AccessLevels and LevelAccess both join level names with commas and no
                        // spaces.
                        return String.Join(",", Levels.Select(s => s.Name));
                    case "LevelAccess":
                        return String.Join(",", Levels.Select(s => s.Name));
                    case "PassagePoint":
                        return PassagePoint;
                    case "DateAndTime":
                        // DateAndTime, Date and Time all give the sortable "s" form,
                        // yyyy-MM-ddTHH:mm:ss, so the Date and Time keys still carry both parts.
                        return DateAndTime.ToString("s");
                    case "Date":
                        return DateAndTime.ToString("s");
                    case "Time":
                        return DateAndTime.ToString("s");
                    case "AutoNumber":
                        return AutoNumber;
                    case "AutoBrand":
                        return AutoBrand;
                    case "Auto":
                        return Auto;
                    case "CommentOfCard":
                        return CommentOfCard;
                    case "CardExpiryDate":
                        if (string.IsNullOrEmpty(CardExpiryDate))
                            return "-";
                        return CardExpiryDate;
                    case "PinCode":
                        return PinCode;
                    case "Begin":
                        return base.Begin;
                    case "Temperature":
                        return Temperature;
                    case "EvasionDisplayName":
                        return EvasionDisplayName;
                    case "EnterExit":
                        return EnterExit;
                    // Unknown keys give an empty string; key matching is case-sensitive.
                    default:
                        return "";
                }
                else
                    return baseProp;
            }


        }
    }
}
