/*
 * Unit factory over an empty ConfigUnit whose type is UnitType.None, reporting no supported mode.
 */
using System;
using Norvivio.Bl.Discovery;
using DRAREREX.BusinessLayer.Contracts.Configurator;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
	public class DeviceEmptyUnitFactory: UnitFactory
	{
		public DeviceEmptyUnitFactory() : base(new ConfigUnit { Type = UnitType.None })
		{
		}

		public override ESupportMode SupportedMode => ESupportMode.None;
	}
}
