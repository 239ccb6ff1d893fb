/*
 * Carries a user's status values as read; FlagsStr and LockedStr turn the nullable flags and
 * is_locked into text, giving an empty string when the value is null.
 */
using System;
using System.Data.Common;

namespace DRAREREX.Intellect.AccessManager.Models
{
    public class StatusUser
    {
        public String tabnum { get; set; }
        public String person { get; set; }
        public String expired_date { get; set; }
        public Int32? flags { get; set; }
        public string FlagsStr { get { return flags == null ? "" : flags.ToString(); } }
        public Int16? is_locked { get; set; }
        public string LockedStr { get { return is_locked == null ? "" : is_locked.ToString(); } }
        public Int32 expired { get; set; }


    }
}
