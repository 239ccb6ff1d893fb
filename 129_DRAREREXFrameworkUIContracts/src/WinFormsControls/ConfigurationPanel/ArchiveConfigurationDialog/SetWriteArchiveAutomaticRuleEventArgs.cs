/*
 * Carries pairs of video source unit and uid marked as selected, and uids marked as removed. Null
 * arguments become empty arrays, so handlers can enumerate both without checking for null.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Configuration;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
	public class SetWriteArchiveAutomaticRuleEventArgs : EventArgs
	{
		public SetWriteArchiveAutomaticRuleEventArgs(IEnumerable<(IVideoSourceUnitTypeDescriptor unit, string uid)> selected = null, 
													IEnumerable<string> removed = null)
		{
			Selected = selected ?? Array.Empty<(IVideoSourceUnitTypeDescriptor, string)>();
			Removed = removed ?? Array.Empty<string>();
		}

		public IEnumerable<(IVideoSourceUnitTypeDescriptor unit, string uid)> Selected { get; }

		public IEnumerable<string> Removed { get; }
	}
}
