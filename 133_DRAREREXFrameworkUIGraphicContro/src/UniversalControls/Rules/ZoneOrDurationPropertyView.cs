/*
 * Chooses how a filter rule is bounded, using radio buttons for snapshot or whole period, offline,
 * time zone, duration or event. The Mode, Zone and Duration properties read the controls and
 * report empty or zero unless their own radio is checked. Setters run inside updateControlsValue,
 * which detaches the control handlers while the controls change. User edits go through those
 * handlers instead, which call RefillData and refresh enabling and error icons. The zone list
 * comes from the TimeZoneManager of a MacroDataSource. Event mode reuses the inherited filter
 * items layout, add button and group button.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public sealed class ZoneOrDurationPropertyView : FiltersPropertyView
	{
		readonly RadioButton _radioSnapshot = new RadioButton();
		readonly RadioButton _radioDuration = new RadioButton();
		readonly RadioButton _radioZone = new RadioButton();
		readonly RadioButton _radioEvent = new RadioButton();
		readonly RadioButton _radioOffline = new RadioButton();
		readonly ComboBox _zones = new ComboBox { ReadOnly = true, NeedSelection = true };
		readonly TimeEdit _duration = new TimeEdit();
		readonly UniversalWidget _zoneValidationIcon = createValidationIcon();
		readonly UniversalWidget _durationValidationIcon = createValidationIcon();
		readonly UniversalWidget _eventValidationIcon = createValidationIcon();

		public enum Modes { None, SnapshotOrWholePeriod, Duration, Zone, Event, Offline }

		public Modes Mode
		{
			get
			{
				// The radios are tested in this fixed order, and the first checked one decides the
				// mode; with none checked the result is None.
				if (_radioSnapshot.IsChecked)
				{
					return Modes.SnapshotOrWholePeriod;
				}
				if (_radioOffline.IsChecked)
				{
					return Modes.Offline;
				}
				if (_radioZone.IsChecked)
				{
					return Modes.Zone;
				}
				if (_radioDuration.IsChecked)
				{
					return Modes.Duration;
				}
				if (_radioEvent.IsChecked)
				{
					return Modes.Event;
				}
				return Modes.None;
			}
			set
			{
				updateControlsValue(() =>
				{
					RefillControls(() =>
					{
						// None checks the snapshot radio, so reading Mode back after setting None
						// gives SnapshotOrWholePeriod.
						_radioSnapshot.IsChecked = value == Modes.SnapshotOrWholePeriod || value == Modes.None;
						_radioOffline.IsChecked = value == Modes.Offline;
						_radioZone.IsChecked = value == Modes.Zone;
						_radioDuration.IsChecked = value == Modes.Duration;
						_radioEvent.IsChecked = value == Modes.Event;
						updateControlsState();
					});
				});
			}
		}

		public string Zone
		{
			get
			{
				// An id is returned only in zone mode and only when the selected data parses to a
				// non-empty Guid; the placeholder item with null data gives an empty string.
				if (_radioZone.IsChecked && (Guid.TryParse(_zones.SelectedData as string, out var id) && id != Guid.Empty))
				{
					return id.ToString();
				}
				return string.Empty;
			}
			set
			{
				updateControlsValue(() =>
				{
					RefillControls(() =>
					{
						_zones.SelectedData = value;
					});
				});
			}
		}

		public TimeSpan Duration
		{
			get
			{
				if (!_radioDuration.IsChecked)
				{
					// Outside duration mode this reads as zero, whatever the editor holds.
					return TimeSpan.Zero;
				}
				return _duration.Duration;
			}
			set
			{
				updateControlsValue(() =>
				{
					RefillControls(() =>
					{
						_duration.Duration = value;
					});
				});
			}
		}

		/// <summary>
		/// Relabels the snapshot option as a whole period and reveals the offline radio, which
		/// starts out hidden.
		/// </summary>
		public void ShowOfflineOption() {
			_radioSnapshot.Text = StringResources.Rules_WholePeriod;
			_radioOffline.IsVisible = true;
			InvalidateLayout();
		}

		public override object DataSource
		{
			set
			{
				base.DataSource = value;
				// Controls are refilled only when a time zone manager is available, because
				// FillControls enumerates its zones.
				if(zones != null)
					RefillControls();
			}
		}

		/// <summary>
		/// Only zone and duration modes produce status text; for example, duration mode gives the
		/// radio caption followed by the TimeSpan.
		/// </summary>
		public override string GetStatus()
		{
			if (_radioZone.IsChecked) return _zones.Text;
			if (_radioDuration.IsChecked) return $"{_radioDuration.Text} {_duration.Duration}";
			return string.Empty;
		}
		protected override bool IsThisValid
		{
			get
			{
				// The base filters must be valid first. After that, snapshot and offline are
				// always valid, zone needs a parsed id, duration must be non-zero, and event needs
				// at least one non-null condition; no checked radio is invalid.
				if(base.IsThisValid)
				{
					if (_radioSnapshot.IsChecked || _radioOffline.IsChecked) return true;
					if (_radioZone.IsChecked && !Zone.IsNullOrEmpty()) return true;
					if (_radioDuration.IsChecked && Duration != TimeSpan.Zero) return true;
					if (_radioEvent.IsChecked) return Conditions.Any(x => x != null);
				}
				return false;
			}
		}

		protected override void CreateAdditionalControls()
		{
			var layout = new TableLayout();
			var padding = new Padding(0, 2, 2, 2);
			_radioSnapshot.Text = StringResources.Rules_ScreenShot;
			_radioSnapshot.Margin = padding;
			layout.Add(_radioSnapshot, 0, 0);
			_radioOffline.Text = StringResources.Rules_OfflineFragments;
			_radioOffline.Margin = padding;
			layout.Add(_radioOffline, 0, 1);
			_radioOffline.IsVisible = false;
			_radioZone.Text = StringResources.Rules_TimeZone;
			_radioZone.Margin = padding;
			_radioZone.MinimumSize = new Size(100, 0);
			layout.Add(_radioZone, 0, 2);
			_zoneValidationIcon.Margin = padding;
			layout.Add(_zoneValidationIcon, 1, 2);
			_zones.Margin = padding;
			layout.Add(_zones, 2, 2, 3, 1);
			_radioDuration.Text = StringResources.AutomaticRule_VoiceNotification_DurationFieldName;
			_radioDuration.Margin = padding;
			_radioDuration.MinimumSize = new Size(100, 0);
			layout.Add(_radioDuration, 0, 3);
			_durationValidationIcon.Margin = padding;
			layout.Add(_durationValidationIcon, 1, 3);
			_duration.Margin = padding;
			_duration.SetTimeOnly();
			layout.Add(_duration, 2, 3);
			layout.Add(new Separator(), 3, 3, 2, 1);
			_radioEvent.Text = StringResources.Rules_StopAfter;
			_radioEvent.Margin = padding;
			layout.Add(_radioEvent, 0, 4, 1, 1, Alignment.LEFT_TOP);
			_eventValidationIcon.Margin = padding;
			layout.Add(_eventValidationIcon, 1, 4, 1, 1, new Alignment(global::System.Drawing.StringAlignment.Center, global::System.Drawing.StringAlignment.Near));
			var content = CreateItemsLayout();
			content.Margin = padding;
			layout.Add(content, 2, 4, 3, 1);
			subscribeControls();
			Layout = layout;
		}

		private void updateControlsState()
		{
			_zones.IsEnabled = _radioZone.IsChecked;
			_duration.IsEnabled = _radioDuration.IsChecked;
			// Filter views are enabled only in event mode, the same as the add and group buttons.
			PropertiesLayout.Items.ForEach(x =>
			{
				if (x is EventFilterPropertyView filter) filter.IsEnabled = _radioEvent.IsChecked;
			});
			AddPropertyButton.IsEnabled = _radioEvent.IsChecked;
			GroupFiltersButton.IsEnabled = _radioEvent.IsChecked;
			UpdateValidationIcons();
		}

		private void UpdateValidationIcons()
		{
			_zoneValidationIcon.IsVisible = _radioZone.IsChecked && !IsThisValid;
			_durationValidationIcon.IsVisible = _radioDuration.IsChecked && !IsThisValid;
			// The event icon stays hidden once any EventFilterPropertyView exists, even if the
			// view is invalid for another reason.
			_eventValidationIcon.IsVisible = _radioEvent.IsChecked && !IsThisValid && !PropertiesLayout.Items.Any(x => x is EventFilterPropertyView);
		}

		private static UniversalWidget createValidationIcon()
		{
			var icon = new UniversalWidget
			{
				BackgroundImage = new Images.WidgetResourceImage("Rules.Error")
			};
			icon.FixedSize = icon.BackgroundImage.MinSize;
			return icon;
		}

		/// <summary>
		/// Must detach exactly the handlers that subscribeControls attaches, so each pair leaves
		/// every handler attached once.
		/// </summary>
		private void unsubscribeControls()
		{
			_radioSnapshot.CheckedChanged -= radio_CheckedChanged;
			_radioDuration.CheckedChanged -= radio_CheckedChanged;
			_radioZone.CheckedChanged -= radio_CheckedChanged;
			_radioEvent.CheckedChanged -= radio_CheckedChanged;
			_radioOffline.CheckedChanged -= radio_CheckedChanged;
			_zones.ItemSelected -= onZoneChanged;
			_duration.ValueChanged -= onDurationChanged;
		}

		private void subscribeControls()
		{
			_radioSnapshot.CheckedChanged += radio_CheckedChanged;
			_radioDuration.CheckedChanged += radio_CheckedChanged;
			_radioZone.CheckedChanged += radio_CheckedChanged;
			_radioEvent.CheckedChanged += radio_CheckedChanged;
			_radioOffline.CheckedChanged += radio_CheckedChanged;
			_zones.ItemSelected += onZoneChanged;
			_duration.ValueChanged += onDurationChanged;
		}

		private ITimeZoneManager zones => (DataSourceObject as MacroDataSource)?.TimeZoneManager;

		protected override async Task FillControls()
		{
			_zones.Items.Clear();
			// Zones are sorted by name, and each zone's Id is stored as item data, which Zone
			// later parses.
			foreach (var timeZone in zones.TimeZones.Items.OrderBy(zone => zone.Name))
			{
				_zones.Items.Add(timeZone.Name, timeZone.Id);
			}
			// With no zones, a blank item with null data is added, so the combo box always has an
			// entry.
			if (!_zones.Items.Any())
			{
				_zones.Items.Add(string.Empty, null);
			}
		}

		private void radio_CheckedChanged(object sender, EventArgs e)
		{
			RefillData();
			// Switching to event mode with no conditions adds a first condition by simulating an
			// add-button click.
			if (sender == _radioEvent && _radioEvent.IsChecked && !Conditions.Any() && AddPropertyButton != null)
			{
				onAddPropertyClick(AddPropertyButton, new EventArgs());
			}
			updateControlsState();
		}

		private void onZoneChanged(object sender, EventArgs e)
		{
			RefillData();
			UpdateValidationIcons();
		}

		private void onDurationChanged(object sender, EventArgs e)
		{
			RefillData();
			UpdateValidationIcons();
		}

		private void updateControlsValue(Action updateAction)
		{
			// The finally block reattaches the handlers even if updateAction throws.
			unsubscribeControls();
			try
			{
				updateAction();
			}
			finally
			{
				subscribeControls();
			}
		}

		public override void ValidateLayout()
		{
			// Error icons are refreshed before the base layout validation runs.
			UpdateValidationIcons();
			base.ValidateLayout();
		}
	}
}
