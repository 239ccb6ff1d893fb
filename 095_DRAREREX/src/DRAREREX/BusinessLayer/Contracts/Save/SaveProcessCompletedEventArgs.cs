/*
 * Event data carrying one readonly flag that tells handlers whether a save process succeeded.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts.Save
{
	public class SaveProcessCompletedEventArgs : EventArgs
	{
		public readonly bool IsSuccessful;

		public SaveProcessCompletedEventArgs(bool isSuccessful)
		{
			IsSuccessful = isSuccessful;
		}
	}
}
