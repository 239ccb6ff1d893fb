using System;
using DRAREREX.Intellect.Pos.Properties;
using DRAREREX.Logging;

namespace DRAREREX.Intellect.Pos.Templates
{
	/// <summary>
	/// <c>Template</c> represents the detailed description of each report's event
	/// </summary>
	internal class PosEventsDetailTemplate : ReportTemplate
	{
		/// <summary>
		/// Template id
		/// </summary>
		public static readonly Guid TEMPLATE_ID = new Guid("16678DD0-1A46-48B4-9C38-C611A2C9894F");

		/// <summary>
		/// No data reshaping is defined here, so the query result goes to the layout as returned by
		/// the base template.
		/// </summary>
		public PosEventsDetailTemplate(string name)
			: base(TEMPLATE_ID, name)
		{ }
	}
}
