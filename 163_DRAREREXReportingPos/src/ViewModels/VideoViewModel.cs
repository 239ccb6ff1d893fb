/*
 * Carries an IP address, a list of camera numbers and separate date and time strings, with no
 * logic of its own.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using DRAREREX.Reporting.Pos.Models;
using DRAREREX.Reporting.Utility;
using PerpetuumSoft.Reporting.Components;

namespace DRAREREX.Reporting.Pos.ViewModels
{
    public class VideoViewModel
    {
        public string IpAddress { get; set; }
        public IEnumerable<int> Cameras { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
    }
}
