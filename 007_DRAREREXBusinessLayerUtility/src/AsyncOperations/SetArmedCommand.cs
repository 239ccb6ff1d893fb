/*
 * Command that writes a new armed state to a zone and then raises Completed with that state.
 */
using System;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Logging;

using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Utility.AsyncOperations
{
	public class SetArmedCommand : BaseArmedCommand
	{
		private readonly IZone _zone;
		private readonly bool _newSate;

		public SetArmedCommand(IZone zone, bool newState)
		{
			_zone = zone;
			_newSate = newState;
		}
		
		public override void Execute()
		{
			try
			{
				Log.Debug("[SetArmedCommand]: Try to set Armed state.");
				_zone.Armed = _newSate;
				Log.Debug("[SetArmedCommand]: Armed state set {0}.", _newSate);
			}
			catch( Exception ex )
			{
				Guard.RegisterException(ex, "[GetArmedCommand]: can't set Armed state.");	
			}

			// Reports the requested _newSate even when the write threw, so listeners receive the
			// intended value rather than the zone's actual one.
			OnCompleted(_newSate);
		}
	}
}
