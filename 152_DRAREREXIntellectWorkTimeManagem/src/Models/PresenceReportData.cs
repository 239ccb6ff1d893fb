/*
 * Extends PersonData with one pass record per row: come and leave times, zone, entry and exit
 * points, presence seconds and a photo. The string indexer lets a report read these values as
 * display text. It tries the base indexer first and formats the extra fields only when the base
 * returns null or empty.
 */
using System;
using DRAREREX.Intellect.DataTypes.TableModels;
using System.Drawing;

namespace DRAREREX.Intellect.WorkTimeManagement.Models
{
    /// <summary>
    /// Расширенная модель для отчётов по посещаемости
    /// </summary>
    public class PresenceReportData :PersonData
    {
        private string _enterExit;
        /// <summary>
        /// Номер строки по порядку
        /// </summary>
        public int LineNumber { get; set; }

        /// <summary>
        /// Код персоны
        /// </summary>
        public string PersonID { get; set; }

        /// <summary>
        /// Время прихода
        /// </summary>
        public DateTime HasCome { get; set; }

        /// <summary>
        /// Время ухода
        /// </summary>
        public DateTime? HasLeft { get; set; }

        /// <summary>
        /// Зона доступа
        /// </summary>
        public string Region { get; set; }
        
        /// <summary>
        /// Точка прохода на вход
        /// </summary>
        public string PassPointOnEnter { get; set; }

        /// <summary>
        /// Точка прохода на выход
        /// </summary>
        public string PassPointOnExit { get; set; }

        /// <summary>
        /// Время присутствия на рабочем месте
        /// </summary>
        public int? PresenceTime { get; set; }

        public Image Photo { get; set; }

        /// <summary>
        /// Seconds from HasCome to HasLeft, or 0 while HasLeft is null; a leave time earlier than
        /// the come time gives a negative value.
        /// </summary>
        public int AbsenceTime {
            get {
                if (HasLeft != null)
                {
                    return (int)(HasLeft.Value - HasCome).TotalSeconds;
                }
                return 0;
            }
        }
        
        /// <summary>
        /// Date part of HasCome, used as a key to group rows by day.
        /// </summary>
        public DateTime DayGroup 
        {
            get { return HasCome.Date; } 
        }

        public string EnterExit
        {
            get
            {
                string result="";
                if (_enterExit != null)
                {
                    // The stored value is a comma-separated list of start~end pairs. Each valid
                    // pair becomes a line like "weekday HH:mm - weekday HH:mm", followed by a
                    // comma and a newline.
                    string[] timePairs = _enterExit.Split(',');
                    foreach (string pair in timePairs)
                    {
                        string[] _time = pair.Split('~');
                        // Pieces without exactly one tilde are skipped. DateTime.Parse uses the
                        // current culture and throws on text it cannot read.
                        if (_time.Length == 2)
                        {
                            DateTime _hascome = System.DateTime.Parse(_time[0]);
                            DateTime _hasleft = System.DateTime.Parse(_time[1]);
                            result += string.Format("{0:dddd HH:mm} - {1:dddd HH:mm},\n", _hascome, _hasleft);
                        }
                    }
                }
                return result;
            }
            set
            {
                _enterExit = value;
            }
        }
               

        public override string this[string property]
        {
            get
            {
                string item = base[property];
                // Fields known to the base class win. Only a null or empty base value falls
                // through to this switch, and unknown names yield an empty string.
                if (string.IsNullOrEmpty(item))
                {
                    switch (property)
                    {
                        case "EnterExit":
                            return EnterExit;
                        case "PassPointOnEnter":
                            return PassPointOnEnter;
                        case "PassPointOnExit":
                            return PassPointOnExit;
                        case "PresenceTime":
                            return ToTimeFormat(PresenceTime);
                        case "AbsenceTime":
                            return ToTimeFormat(AbsenceTime);
                        case "HasCome":
                            return this.HasCome.ToString("dd MM yyyy HH:mm:ss");
                        case "HasLeft":
                            // A missing leave time shows as a dash.
                            if (HasLeft == null) return "-"; else return HasLeft.Value.ToString("dd MM yyyy HH:mm:ss");
                        case "Region":
                            return Region;
                        case "LineNumber":
                            return LineNumber.ToString();
                        default:
                            return string.Empty;
                    }
                }
                return item;
            }
        }
       

        public string ToTimeFormat(int? seconds)
        {
            if (seconds != null)
            {
                TimeSpan t = new TimeSpan(0, 0, seconds.Value);
                // Hours include whole days, so spans over 24 hours stay in hours. For example,
                // 90061 seconds gives 25, 1 and 1, which {1,2} pads to "25: 1: 1" and the Replace
                // turns into "25:01:01"; null gives "-".
                string res = string.Format(
                   "{0}:{1,2}:{2,2}",
                    t.Days * 24 + t.Hours,
                    t.Minutes,
                    t.Seconds);
                return res.Replace(' ', '0');
            }
            return "-";
        }
    }
}
