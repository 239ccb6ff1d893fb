/*
 * Carries a settable predicate that decides whether a device passes.
 */
using System;

using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
	public class DeviceNodeFilter
	{
		public Predicate<IDevice> IsOk;
	}
}
