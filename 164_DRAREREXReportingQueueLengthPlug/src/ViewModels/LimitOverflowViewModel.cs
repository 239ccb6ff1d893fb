/*
 * Holds the data for a limit overflow report view: name, result URL, a From/To time range, queue
 * length data with its JSON forms, and camera connection settings, all set through public
 * properties after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Intellect.QueueLength.Models;
using DRAREREX.Reporting.Plugin;

namespace DRAREREX.Reporting.QueueLengthPlugin.ViewModels
{
	public class LimitOverflowViewModel
	{
		private readonly Func<object, string> _urlHelper;

        public string ReportName { get; set; }

        public string ResultUrl { get; set; }
		public DateTime From { get; set; }
		public DateTime To { get; set; }

	    public IEnumerable<QueueLengthData> Data { get; set; }

        public string DataCountJson { get; set; }
        public string DataValuesJson { get; set; }

        /// <summary>
        /// Only stores the URL helper; every property keeps its default, so Data stays null until a
        /// caller assigns it.
        /// </summary>
        public LimitOverflowViewModel(Func<object, string> urlHelper)
        {
            this._urlHelper = urlHelper;
	    }

        
        /// <summary>
        /// Evaluated on each read: Data must be assigned first, because Enumerable.Any throws on a
        /// null source; an empty sequence gives true.
        /// </summary>
        public bool IsEmpty
        {
            get { return !Data.Any();}
        }

	    public int Compress { get; set; }

	    public string Login { get; set; }
        public string Password { get; set; }
	    public string ArchPassword { get; set; }
        public int CamMonitorShift { get; set; }
        public int ConnectionParam { get; set; }
        public int StreamNumber { get; set; }
        public string SourceType { get; set; }
        public string Cameras { get; set; }

	}
}
