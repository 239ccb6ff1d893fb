/*
 * Gives one read-only shape to a computer entry from either client variant. Each public
 * constructor maps the variant's hardware and module arrays into shared SystemHardware and
 * SystemModule objects, then hands everything to the private constructor.
 */
using System.Collections.Generic;
using System.Linq;
using AutogenSystemComputer = DRAREREX.Application.LicenseTool.Services.Client.AutogenImpl.SystemComputer;
using ManualSystemComputer = DRAREREX.Application.LicenseTool.Services.Client.ManualImpl.SystemComputer;

namespace DRAREREX.Application.LicenseTool.Services.Client
{
	public class SystemComputer
	{
		public readonly SystemHardware[] Hardwares;
		public readonly SystemModule[] Modules;
		public readonly string Name;
		public readonly string OsVersion;

		public SystemComputer(AutogenSystemComputer systemComputer)
			: this(
				systemComputer.hardwares.Select(e => new SystemHardware(e)),
				systemComputer.modules.Select(e => new SystemModule(e)),
				systemComputer.name,
				systemComputer.osVersion)
		{
		}

		public SystemComputer(ManualSystemComputer systemComputer)
			: this(
				systemComputer.hardwares.Select(e => new SystemHardware(e)),
				systemComputer.modules.Select(e => new SystemModule(e)),
				systemComputer.name,
				systemComputer.osVersion)
		{
		}

		/// <summary>
		/// Select is lazy, so the mapping runs here in ToArray. A null hardwares or modules array
		/// in the source already throws ArgumentNullException in the public constructor.
		/// </summary>
		private SystemComputer(IEnumerable<SystemHardware> hardwares, IEnumerable<SystemModule> modules, string name, string osVersion)
		{
			Hardwares = hardwares.ToArray();
			Modules = modules.ToArray();
			Name = name;
			OsVersion = osVersion;
		}
	}
}
