/*
 * Carries a set of POS events with the property descriptors to show for them, a grid, three string
 * settings for status colours and enabled statuses, and plain connection and camera values; it has
 * no behaviour of its own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DRAREREX.Intellect.Pos.Contracts;

namespace DRAREREX.Reporting.Pos.Models
{
	public class PosEventsCollection
	{
		public IEnumerable<IPosEvent> PosEvents { get; set; }
		public IEnumerable<PropertyDescriptor> VisibleEventProperties { get; set; }
		public PosEventsGrid Grid { get; set; }
		public string StatusBackgroundColors { get; set; }
		public string StatusTextColors { get; set; }
		public string EnableEventStatuses { get; set; }
		public Int32 Compress { get; set; }
		public String Login { get; set; }
		public String Password { get; set; }
		public String ArchPassword { get; set; }
		public Int32 FunctionNumber { get; set; }
		public String CashierNumber { get; set; }
		public Int32 CamMonitorShift { get; set; }
		public Int32 ConnectionParam { get; set; }
	}
}
