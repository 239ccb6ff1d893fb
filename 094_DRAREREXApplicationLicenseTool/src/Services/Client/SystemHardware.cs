/*
 * Copies a hardware id and value pair from either client variant into read-only fields. Both
 * public constructors delegate to the private one, so a null source throws NullReferenceException.
 */
using AutogenSystemHardware = DRAREREX.Application.LicenseTool.Services.Client.AutogenImpl.SystemHardware;
using ManualSystemHardware = DRAREREX.Application.LicenseTool.Services.Client.ManualImpl.SystemHardware;

namespace DRAREREX.Application.LicenseTool.Services.Client
{
	public class SystemHardware
	{
		public readonly string Id;
		public readonly string Value;

		public SystemHardware(AutogenSystemHardware systemHardware)
			: this(systemHardware.id, systemHardware.value)
		{
		}

		public SystemHardware(ManualSystemHardware systemHardware)
			: this(systemHardware.id, systemHardware.value)
		{
		}

		private SystemHardware(string id, string value)
		{
			Id = id;
			Value = value;
		}
	}
}
