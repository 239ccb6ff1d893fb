/*
 * Holds a time zone record with an identifier, a name and two settable time spans.
 */
namespace DRAREREX.Intellect.Analytics.Contract.Mock
{
	using System;

	public class SimpleTimeZone : ISimpleTimeZone
	{
		public Guid Id { get; set; }

		public String Name { get; set; }

		public TimeSpan Time1 { get; set; }

		public TimeSpan Time2 { get; set; }
	}
}
