/*
 * A multi-select combo of tracks. FillControls reselects the items marked Checked after the base
 * fills the list. The view counts as valid when the combo is disabled, or when at least one
 * selected track is a non-empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	/// <summary>
	/// отображающее список дорожек.
	/// </summary>
	[Caption(nameof(StringResources.ArchiveExport_AdvancedFormatSettings_Tracks))]
	public class TracksPropertyView : ComponentPropertyView
	{
		public TracksPropertyView()
		{
			Caption = StringResources.ArchiveExport_AdvancedFormatSettings_Tracks;
			ComboBox.Items.MultiSelect = true;
		}

		public IEnumerable<string> SelectedTracks => ComboBox.MultipleSelectedData.OfType<string>();

		public bool CanSelectTracks
		{
			get { return ComboBox.IsEnabled; }
			set
			{
				ComboBox.IsEnabled = value;
				// Validity depends on IsEnabled, so it is recomputed whenever the combo is enabled
				// or disabled.
				UpdateValidationState();
			}
		}

		/// <summary>
		/// All is true on an empty sequence. So with nothing selected, or only "" selected, an
		/// enabled combo is invalid.
		/// </summary>
		protected override bool IsThisValid
			=> !ComboBox.IsEnabled || !SelectedTracks.All(t => t.IsNullOrEmpty());

		protected override async Task FillControls()
		{
			await base.FillControls();
			var tracks = Items.Where(item => item.Checked).Select(item => item.Data);
			ComboBox.Update(() => ComboBox.MultipleSelectedData = tracks);
			UpdateValidationState();
		}
	}
}
