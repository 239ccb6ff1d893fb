/*
 * Mutable record of an archive position with final and last-frame flags.
 */
using DRAREREX.Framework.Utility;
using System;

namespace DRAREREX.System.Video.Contracts.Model
{
	public class ArchivePositionUpdate
	{
		public DateTime Position;
		public bool IsFinal;
		public bool LastFrameReceived;
	}
}
