/*
 * Command that reads a zone's armed flag and reports it through Completed.
 */
using System;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Logging;

using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Utility.AsyncOperations
{
	public class GetArmedCommand : BaseArmedCommand
	{
		private readonly IZone _zone;

		public GetArmedCommand(IZone zone)
		{
			_zone = zone;
		}

		public override void Execute()
		{
			// Stays false if reading the zone throws. Each Execute call therefore still raises
			// Completed once, with false on failure, rather than not at all.
			var armed = false;
			try
			{
				Log.Debug("[GetArmedCommand]: Try to obtain Armed state.");
				armed = _zone.Armed;
				Log.Debug("[GetArmedCommand]: Armed state obtained {0}.", armed);
			}
			catch(Exception ex)
			{
				Guard.RegisterException(ex, "[GetArmedCommand]: can't get Armed state.");
			}

			OnCompleted(armed);
		}
	}
}
