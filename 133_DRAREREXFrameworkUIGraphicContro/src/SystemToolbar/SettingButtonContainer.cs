/*
 * Manages a strip of configuration tab buttons split into two button groups, a setup group and a
 * journal group, placed with a spring layout. The constructor creates one button per tab up front
 * and keeps them in a dictionary keyed by tab id. InitAvailableTabButtons then uses a flags value
 * to choose which buttons go into the groups. A click or SelectTab goes through setCheckedButton,
 * which moves the Checked state bit to the new button and raises TabSelected only when the
 * selection actually changes. Two animated image boxes sit over the group images to show that
 * settings are loading or that journal requests are pending.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.SystemToolbar
{
	public class SettingButtonContainer : Widget.Widget, ISettingButtonContainer
	{
		public const string SETUP_IMAGE_SKIN_ID = "{B161BE1D-E48E-4E40-8F0D-F534109E7D89}";
		public const string BUTTON_SKIN_ID = "{C7895BA0-0353-4C50-923F-7D756510B626}";
		public const string JOURNAL_IMAGE_SKIN_ID = "{6909E133-1C97-44D8-97B3-C368B5652C3B}";

		/// <summary>
		/// Holds every button built by createControls, whether or not it is currently in a group;
		/// addButtonIfAvailable indexes it directly, so each tab it is asked for must have been
		/// added here.
		/// </summary>
		private readonly IDictionary<ConfigurationTabs, ICompositeBackgroundButton> _tabButtons;
		private readonly IGraphicControlsFactory _factory;
		/// <summary>
		/// Null until the first selection and set only by setCheckedButton.
		/// </summary>
		private ISimpleButton _checkedButton;
		private IButtonGroupContainer _setupButtonGroup;
		private IButtonGroupContainer _journalButtonGroup;
		private readonly SpringLayout _springLayout;
		private IImageBox _loadingLogoSettings;
		private IImageBox _loadingLogoJournal;
		/// <summary>
		/// Running count of SetJournalWaiting(true) calls minus SetJournalWaiting(false) calls.
		/// </summary>
		private int _journalWaiting;

		public SettingButtonContainer(IGraphicControlsFactory factory, IGraphicControlRenderer renderer)
			: base(renderer, factory.LayerFactory)
		{
			_factory = Guard.ArgumentNotNull(factory, "factory");

			_springLayout = new SpringLayout();
			Layout = _springLayout;

			_tabButtons = new Dictionary<ConfigurationTabs, ICompositeBackgroundButton>();

			// Both calls use _factory, so they run after it is assigned; the groups and buttons
			// they create are reused by every later InitAvailableTabButtons call.
			createControls();
			initializeLoadingLogo();
		}

		public event DataEventHandler<ConfigurationTabs> TabSelected;

		public Size ButtonMinimumSize { get; set; }
		public Bitmap TabErrorStatusImage { get; set; }
		public Bitmap TabModifiedStatusImage { get; set; }

		public void InitAvailableTabButtons(ConfigurationTabs availableTabs)
		{
			// Starts from scratch each time, clearing constraints, child controls and group
			// contents, so repeated calls do not stack duplicate buttons or constraints.
			_springLayout.DiscardConstraints();
			Controls.Clear();
			_setupButtonGroup.RemoveButtons();
			_journalButtonGroup.RemoveButtons();

			// Computed once here because it also decides below where the journal group is
			// anchored.
			var isSettingsGroupEnabled = isSettingsGroupAvailable(availableTabs);
			if (isSettingsGroupEnabled)
			{
				Controls.Add(_setupButtonGroup);
				addButtonIfAvailable(availableTabs, ConfigurationTabs.Devices, _setupButtonGroup);
				addButtonIfAvailable(availableTabs, ConfigurationTabs.Archive, _setupButtonGroup);
				addButtonIfAvailable(availableTabs, ConfigurationTabs.Detectors, _setupButtonGroup);

				// Programming is added only when the license reports macros as available, even if
				// its flag is set in availableTabs.
				if (ServiceLocator.GetInstance<ILicenseTypeService>().IsMacrosAvailable)
				{
					addButtonIfAvailable(availableTabs, ConfigurationTabs.Programming, _setupButtonGroup);
				}

				addButtonIfAvailable(availableTabs, ConfigurationTabs.Permissions, _setupButtonGroup);
				addButtonIfAvailable(availableTabs, ConfigurationTabs.General, _setupButtonGroup);

				// Anchors the setup group to the bottom-left corner. The loading logo is then
				// offset 10 right and 9 down from the group's top-left, so it sits over the group
				// image.
				_springLayout.SetConstraint(Edge.Left, _setupButtonGroup, 0, Edge.Left, this);
				_springLayout.SetConstraint(Edge.Bottom, _setupButtonGroup, 0, Edge.Bottom, this);

				Controls.Add(_loadingLogoSettings);
				_springLayout.SetConstraint(Edge.Left, _loadingLogoSettings, 10, Edge.Left, _setupButtonGroup);
				_springLayout.SetConstraint(Edge.Top, _loadingLogoSettings, 9, Edge.Top, _setupButtonGroup);
			}

			if (isJournalsGroupAvailable(availableTabs))
			{
				Controls.Add(_journalButtonGroup);
				addButtonIfAvailable(availableTabs, ConfigurationTabs.SystemJournal, _journalButtonGroup);

				// The journal group follows the setup group's right edge when that group is shown;
				// otherwise it takes the container's left edge.
				if (isSettingsGroupEnabled)
				{
					_springLayout.SetConstraint(Edge.Left, _journalButtonGroup, 0, Edge.Right, _setupButtonGroup);
				}
				else
				{
					_springLayout.SetConstraint(Edge.Left, _journalButtonGroup, 0, Edge.Left, this);
				}

				_springLayout.SetConstraint(Edge.Bottom, _journalButtonGroup, 0, Edge.Bottom, this);

				Controls.Add(_loadingLogoJournal);
				_springLayout.SetConstraint(Edge.Left, _loadingLogoJournal, 12, Edge.Left, _journalButtonGroup);
				_springLayout.SetConstraint(Edge.Top, _loadingLogoJournal, 10, Edge.Top, _journalButtonGroup);
			}
		}

		/// <summary>
		/// Shows the status as the button's image at its top-left corner: Invalid shows the error
		/// image, Changed shows the modified image, and any other status clears it. An unknown tab
		/// id changes no button, but the container is still invalidated.
		/// </summary>
		public void SetStatusForTab(ConfigurationTabs tabId, EditingStatus editingStatus)
		{
			ICompositeBackgroundButton button;
			if (_tabButtons.TryGetValue(tabId, out button))
			{
				button.ImageButtonStyle.ImageAlign = ContentAlignment.TopLeft;
				if (editingStatus == EditingStatus.Invalid)
				{
					button.ImageButtonStyle.NormalImage = TabErrorStatusImage;
				}
				else if (editingStatus == EditingStatus.Changed)
				{
					button.ImageButtonStyle.NormalImage = TabModifiedStatusImage;
				}
				else
				{
					button.ImageButtonStyle.NormalImage = null;
				}
			}
			Invalidate();
		}

		/// <summary>
		/// Same path as a click. TabSelected is raised only if this button was not already checked,
		/// and an id with no button is ignored.
		/// </summary>
		public void SelectTab(ConfigurationTabs tabId)
		{
			if (_tabButtons.ContainsKey(tabId))
			{
				ISimpleButton button = _tabButtons[tabId];
				if (setCheckedButton(button))
				{
					onTabSelected(tabId);
				}
			}
		}

		/// <summary>
		/// Reads the tab id from the checked button's Tag; with no selection _checkedButton is null
		/// and this throws, so check IsTabSelected first.
		/// </summary>
		public ConfigurationTabs GetSelectedTab()
		{
			return (ConfigurationTabs)_checkedButton.Tag;
		}

		public bool IsTabSelected => _checkedButton != null;

		/// <summary>
		/// Swaps the setup group's own image for the animated logo while loading, so only one of
		/// the two is visible. No counting is done here, unlike SetJournalWaiting.
		/// </summary>
		public void SetLoadingState(bool isLoading)
		{
			_loadingLogoSettings.IsVisible = isLoading;
			_loadingLogoSettings.IsAnimationActive = isLoading;
			_setupButtonGroup.IsGroupImageVisible = !isLoading;
		}

		/// <summary>
		/// Only unchecked buttons are changed, so the selected tab keeps its state; passing false
		/// disables every other tab.
		/// </summary>
		public void SetTabAvailability(bool isTabAvailable)
		{
			var tabs = _tabButtons.Values.Where(tab => !tab.IsChecked);
			foreach (var button in tabs)
			{
				button.IsEnabled = isTabAvailable;
			}
		}

		public void SetJournalWaiting(bool isWaiting)
		{
			if (isWaiting)
			{
				_journalWaiting++;
			}
			else
			{
				_journalWaiting--;
			}

			// Visibility is touched only when the counter lands on 1 or 0, and it then follows
			// isWaiting; at 2 or more, or below 0, the indicator is left as it is.
			if (_journalWaiting == 1 || _journalWaiting == 0)
			{
				_loadingLogoJournal.IsVisible = isWaiting;
				_loadingLogoJournal.IsAnimationActive = isWaiting;
				_journalButtonGroup.IsGroupImageVisible = !isWaiting;
			}
		}

		/// <summary>
		/// The size comes from the constraints set in InitAvailableTabButtons, so it depends on
		/// which groups were added.
		/// </summary>
		protected override Size GetPreferredSize(Size proposedSize)
		{
			return _springLayout.GetPreferredLayoutSize(this);
		}

		#region IDisposable

		/// <summary>
		/// Disposes every tab button in the dictionary, including ones that are not in any group at
		/// the moment.
		/// </summary>
		public override void Dispose()
		{
			foreach (var button in _tabButtons)
			{
				button.Value.Dispose();
			}

			base.Dispose();
		}

		#endregion

		private void initializeLoadingLogo()
		{
			_loadingLogoSettings = _factory.CreateAnimatedImageBox("{C981BEE3-3B80-4015-AFE4-BAE751843926}");
			_loadingLogoSettings.IsEnabled = false;
			_loadingLogoSettings.IsVisible = false;
            _loadingLogoSettings.SkinApplied += loadingLogoSettings_SkinApplied;

			_loadingLogoJournal = _factory.CreateAnimatedImageBox("{1F943DC8-C80A-498B-890F-5D16810CA3CB}");
			_loadingLogoJournal.IsEnabled = false;
			_loadingLogoJournal.IsVisible = false;
            _loadingLogoJournal.SkinApplied += loadingLogoJournal_SkinApplied;
		}

		/// <summary>
		/// Sizes the box to its image's resource size once the skin has supplied that image.
		/// </summary>
		private void loadingLogoSettings_SkinApplied(object sender, EventArgs e)
		{
			_loadingLogoSettings.Size = ResourceManager.GetResourceSize(_loadingLogoSettings.Image);
		}

		private void loadingLogoJournal_SkinApplied(object sender, EventArgs e)
		{
			_loadingLogoJournal.Size = ResourceManager.GetResourceSize(_loadingLogoJournal.Image);
		}

		private void addButtonIfAvailable(ConfigurationTabs availableTabs, ConfigurationTabs idOfTabButtonToAdd, IButtonGroupContainer container)
		{
			// Every bit of the tab must be set. For example, with availableTabs = Devices |
			// Archive, Devices is added but Detectors is not. The minimum size is applied here, so
			// a change to ButtonMinimumSize takes effect on the next InitAvailableTabButtons.
			if ((availableTabs & idOfTabButtonToAdd) == idOfTabButtonToAdd)
			{
				var button = _tabButtons[idOfTabButtonToAdd];
				button.MinimumSize = ButtonMinimumSize;
				container.AddButton(button);
			}
		}

		private static bool isJournalsGroupAvailable(ConfigurationTabs availableTabs)
		{
			return (availableTabs & ConfigurationTabs.SystemJournal) == ConfigurationTabs.SystemJournal;
		}

		/// <summary>
		/// True when any enum value other than SystemJournal has all its bits present in
		/// availableTabs.
		/// </summary>
		private static bool isSettingsGroupAvailable(ConfigurationTabs availableTabs)
		{
			return Enum.GetValues(typeof(ConfigurationTabs))
				.Cast<ConfigurationTabs>()
				.Any(tab => tab != ConfigurationTabs.SystemJournal && ((availableTabs & tab) == tab));
		}

		private void createControls()
		{
			_setupButtonGroup = _factory.CreateButtonGroupContainer(SETUP_IMAGE_SKIN_ID);
			_journalButtonGroup = _factory.CreateButtonGroupContainer(JOURNAL_IMAGE_SKIN_ID);

			addTabButton(ConfigurationTabs.Devices, StringResources.SystemToolbar_Devices_Caption, StringResources.SystemToolbar_Devices_ToolTipTitle);
			addTabButton(ConfigurationTabs.Archive, StringResources.SystemToolbar_Archive_Caption, StringResources.SystemToolbar_Archive_ToolTipTitle);
			addTabButton(ConfigurationTabs.Detectors, StringResources.SystemToolbar_Detectors_Caption, StringResources.SystemToolbar_Detectors_ToolTipTitle);
			addTabButton(ConfigurationTabs.Programming, StringResources.SystemToolbar_Programming_Caption, StringResources.SystemToolbar_Programming_ToolTipTitle);
			addTabButton(ConfigurationTabs.Permissions, StringResources.SystemToolbar_Permissions_Caption, StringResources.SystemToolbar_Permissions_ToolTipTitle);
			addTabButton(ConfigurationTabs.General, StringResources.SystemToolbar_General_Caption, StringResources.SystemToolbar_General_ToolTipTitle);
			addTabButton(ConfigurationTabs.SystemJournal, StringResources.SystemToolbar_Journal_System_Caption, StringResources.SystemToolbar_Journal_System_ToolTipTitle);
		}

		private void addTabButton(ConfigurationTabs tab, string caption, string tooltip)
		{
			// All tab buttons share one skin. Tag stores the tab id that tabButton_Click and
			// GetSelectedTab read back, and the indexer replaces any earlier button for the same
			// tab.
			var button = _factory.CreateCompositeBackgroundButton(BUTTON_SKIN_ID);
			button.Click += tabButton_Click;
			button.Tag = tab;
			button.Text = caption;
			button.ToolTipInfo.Title = tooltip;

			_tabButtons[tab] = button;
		}

		private void tabButton_Click(object sender, EventArgs e)
		{
			// Any sender that is not a button is logged and ignored.
			var button = sender as ISimpleButton;
			if (button == null)
			{
				Log.Error("Invalid type of sender.");
				return;
			}

			// Clicking the tab that is already checked returns false here, so no event is raised.
			if (setCheckedButton(button))
			{
				object tag = button.Tag;
				if (tag is ConfigurationTabs) {
					var tabId = (ConfigurationTabs)tag;
					onTabSelected(tabId);
				} else {
					Log.Error("Configuration tab id is not set in the Tag property of tab button.");
				}
			}
		}

		/// <summary>
		/// Returns false only when this exact button is already checked. Otherwise it clears the
		/// Checked bit on the previous button and sets it on the new one, using bit operations that
		/// keep the other state bits.
		/// </summary>
		private bool setCheckedButton(ISimpleButton checkedButton)
		{
			if (_checkedButton != null)
			{
				if (_checkedButton == checkedButton)
				{
					return false;
				}
				_checkedButton.State &= ~ButtonState.Checked;
			}
			_checkedButton = checkedButton;
			_checkedButton.State |= ButtonState.Checked;
			return true;
		}

		private void onTabSelected(ConfigurationTabs tabId)
		{
			// Passes this container as the sender and the tab id as the event data.
			CallHelper.Call(TabSelected, this, tabId);
		}
	}
}
