/*
 * Holds a time zone id and its name, fixed at construction; both are stored as given, including
 * null.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog
{
	public class NewTimeZoneEventArgs : EventArgs
	{
		public NewTimeZoneEventArgs(string id, string timeZoneName)
		{
			Id = id;
			Name = timeZoneName;
		}

		public string Id { get; }
			
		public string Name { get; }
	}
}
