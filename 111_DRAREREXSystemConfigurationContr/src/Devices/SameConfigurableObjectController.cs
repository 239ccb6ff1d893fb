/*
 * Copies edits made on the selected unit to the other selected similar units through the
 * configuration service, for the device configuration dialog. ApplyChangesAsync hides the copy
 * controls and then passes the chosen units to ChangeSimilarUnitsAsync. That method picks the
 * source descriptor and supplies the property names that must not be copied. The text of the
 * dialog's apply button follows the selection count reported by the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Norvivio.Bl.Config;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.Configuration.Contracts.Devices;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
	public class SameConfigurableObjectController : BaseSameConfigurableObjectController
	{
		#region init

		private readonly IDeviceConfigurationDialog _dialog;

		public SameConfigurableObjectController(IBusinessLayerProvider businessLayerProvider, IDeviceConfigurationDialog dialog)
			: base(businessLayerProvider, dialog)
		{
			_dialog = Guard.ArgumentNotNull(dialog, "dialog");
		}

		#endregion

		#region implementation

		/// <inheritdoc/>>
		public override async Task ApplyChangesAsync()
		{
			// Hiding the controls is marshalled to the UI thread if required and is not awaited
			// before the copy starts.
			CallHelper.AsyncMarshalToUiIfRequired(SetSameControlsInvisible);
			var selectedUnits = GetSelectedSimilarUnits();
			// With no similar units selected, nothing is sent to the service.
			if (selectedUnits.Any())
				await ChangeSimilarUnitsAsync(selectedUnits).ConfigureAwait(false);
		}

		protected override Task ChangeSimilarUnitsAsync(IList<SimilarUnit> targetUnits)
		{
			// For a camera, the source is its IP device unit, or the video source unit when that
			// device is an IP server. Any other descriptor is used as it is.
			var unit = SelectedUnit;
			if (SelectedUnit is ICameraTypeDescriptor descriptor)
			{
				unit = descriptor.IpDeviceUnit;

				if (descriptor.IpDeviceUnit.IsIpServer)
					unit = descriptor.VideoSourceUnit;
			}
			return Root.ConfigurationService.ChangeSimilarUnitsAsync(unit, targetUnits, GetExcludedForChangesProperties());
		}

		protected override bool SelectedUnitHasChangesForCopy(out bool anyDevicePropertyChanged)
		{
			anyDevicePropertyChanged = false;
			if (SelectedUnit != null && SelectedUnit.EditingStatus == Framework.UI.Utility.EditingStatus.Changed)
			{
				// The unit's own properties are checked first. For a camera, the stream
				// descriptor's properties are checked next, and that second check's result decides
				// anyDevicePropertyChanged.
				if (AnyPropertyChanged(SelectedUnit.Properties, out anyDevicePropertyChanged))
					return true;

				var camera = SelectedUnit as ICameraTypeDescriptor;
				return camera != null && AnyPropertyChanged(camera.StreamDescriptor.Properties, out anyDevicePropertyChanged);
			}
			return false;
		}

		protected override void SetSameControlsInvisible()
		{
			_dialog.SetApplyButtonText(StringResources.Global_Apply);
			_dialog.SetSameButtonVisibility(false);
		}

		protected override void OnSelectedNodesChanged(int count, string applyButtonText)
		{
			_dialog.SetApplyButtonText(applyButtonText);
		}

		/// <summary>
		/// These identity, firmware and driver properties are passed as exclusions, so they are
		/// never copied to similar units.
		/// </summary>
		private readonly string[] _forbiddenProperties = new string[] {
				PropertyName.IpServerComponent,
				PropertyName.Firmware,
				PropertyName.DisplayName,
				PropertyName.DisplayId,
				PropertyName.DriverName,
				PropertyName.DriverVersion,
				PropertyName.DeviceSerialNumber
			};

		protected override string[] GetExcludedForChangesProperties()
		{
			return _forbiddenProperties;
		}

		#endregion
	}
}
