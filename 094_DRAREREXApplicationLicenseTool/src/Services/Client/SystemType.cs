/*
 * Wraps the system type id from either client variant in a read-only field. A null source object
 * throws NullReferenceException when its id is read.
 */
using AutogenSystemType = DRAREREX.Application.LicenseTool.Services.Client.AutogenImpl.SystemType;
using ManualSystemType = DRAREREX.Application.LicenseTool.Services.Client.ManualImpl.SystemType;

namespace DRAREREX.Application.LicenseTool.Services.Client
{
	public class SystemType
	{
		public readonly string Id;

		public SystemType(AutogenSystemType systemType)
			: this(systemType.id)
		{
		}

		public SystemType(ManualSystemType systemType)
			: this(systemType.id)
		{
		}

		private SystemType(string id)
		{
			Id = id;
		}
	}
}
