/*
 * Carries the report source for a report view in one settable property, with no other state.
 */
using System.Web;
using System.Web.Mvc;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using System.ComponentModel.DataAnnotations;
using DRAREREX.Utility;
using DRAREREX.Reporting.Utility;

namespace DRAREREX.Reporting.Pos.ViewModels
{
	public class ReportViewModel
	{
		public IReportSource Source { get; set; }
	}
}
