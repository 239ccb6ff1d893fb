/*
 * Turns a system information reply from either client variant into the shared read-only model.
 * Common modules and computers are mapped element by element, and each computer in turn maps its
 * own hardware and modules. The system type is wrapped in a shared SystemType.
 */
using System.Collections.Generic;
using System.Linq;
using AutogenSystemInformation = DRAREREX.Application.LicenseTool.Services.Client.AutogenImpl.SystemInformation;
using ManualSystemInformation = DRAREREX.Application.LicenseTool.Services.Client.ManualImpl.SystemInformation;

namespace DRAREREX.Application.LicenseTool.Services.Client
{
	public class SystemInformation
	{
		public readonly SystemModule[] CommonModules;
		public readonly SystemComputer[] Computers;
		public readonly string ErrorKey;
		public readonly SystemType SystemType;

		public SystemInformation(AutogenSystemInformation systemInformation)
			: this(
				systemInformation.commonModules.Select(e => new SystemModule(e)),
				systemInformation.computers.Select(e => new SystemComputer(e)),
				systemInformation.errorKey,
				new SystemType(systemInformation.systemType))
		{
		}

		public SystemInformation(ManualSystemInformation systemInformation)
			: this(
				systemInformation.commonModules.Select(e => new SystemModule(e)),
				systemInformation.computers.Select(e => new SystemComputer(e)),
				systemInformation.errorKey,
				new SystemType(systemInformation.systemType))
		{
		}

		/// <summary>
		/// ToArray runs the lazy Select mappings once. Null commonModules or computers arrays throw
		/// ArgumentNullException, and a null systemType throws NullReferenceException inside
		/// SystemType's constructor.
		/// </summary>
		private SystemInformation(IEnumerable<SystemModule> commonModules, IEnumerable<SystemComputer> computers, string errorKey, SystemType systemType)
		{
			CommonModules = commonModules.ToArray();
			Computers = computers.ToArray();
			ErrorKey = errorKey;
			SystemType = systemType;
		}
	}
}
