/*
 * Builds the search strip of an archive panel: a search panel on top, and a search button with
 * previous/next buttons and an event-count label beneath it, plus an optional toggle button that
 * collapses the search panel. The constructor takes the prebuilt buttons, creates the panel and
 * the toggle, adds every control and pins them with a SpringLayout. Callers drive it through the
 * public methods (enabling, availability, tooltips, expand state from the video size) and listen
 * to its events, three of which forward straight to button events. Visibility or toggle changes of
 * the expand button recompute whether the panel is shown, and visibility changes also rebuild the
 * layout constraints.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch;
using static DRAREREX.Framework.UI.GraphicControls.UniversalControls.Styles;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments
{
	public class SearchFragmentsControlContainer : Widget.Widget, ISearchFragmensControlContainer
	{
		public const string SEARCH_PANEL_EXPAND_BUTTON = "{B3FC828F-2C0C-4836-B997-0AD6A159F988}";
		private const int BUTTON_MIN_HEIGHT = 24;

		private const int LAYOUT_PADDING = 11;

		private readonly SpringLayout _layout;
		private readonly ICompositeBackgroundButton _searchButton;
		private readonly ISimpleButton _previousSearchButton;
		private readonly ISimpleButton _nextSearchButton;
		private readonly ArchiveSearchPanel _archiveSearchPanel;
		private readonly IToggleButton _expandButton;

		private readonly UniversalControls.Label _labelCount = new UniversalControls.Label(null);

		/// <summary>
		/// Remembers that the toggle was already switched on automatically for the current tall
		/// frame, so later UpdateExpandableView calls don't override a user collapse;
		/// ResetPanelStateForNewCamera clears it.
		/// </summary>
		private bool _isVideoOrientationChanged = false;

		public SearchFragmentsControlContainer(
			string skinId,
			IGraphicControlsFactory factory,
			IGraphicControlRenderer renderer,
			IGraphicControlLayerFactory layerFactory,
			ICompositeBackgroundButton searchButton,
			ISimpleButton previousSearchButton,
			ISimpleButton nextSearchButton)
			: base(skinId, renderer, layerFactory)
		{
			_archiveSearchPanel = new ArchiveSearchPanel(factory);

			_searchButton = searchButton.ArgumentNotNull("searchButton");
			_previousSearchButton = previousSearchButton.ArgumentNotNull("previousSearchButton");
			// Plain titles are set here; UpdateButtonToolTipTitles later appends the neighbouring
			// position numbers.
			_previousSearchButton.ToolTipInfo.Title = StringResources.ObjectiveTreeViewWithSearch_PreviousSearch_ToolTipTitle;
			_nextSearchButton = nextSearchButton.ArgumentNotNull("nextSearchButton");
			_nextSearchButton.ToolTipInfo.Title = StringResources.ObjectiveTreeViewWithSearch_NextSearch_ToolTipTitle;

			// setButtonText marshals asynchronously when called off the UI thread, so the caption
			// and minimum size may be applied after the constructor returns.
			setButtonText(_searchButton, StringResources.ObjectiveTreeViewWithSearch_DefaultSearchString);
			IsSearchAvailable = true;

			_expandButton = factory.CreateLayerToggleButton(SEARCH_PANEL_EXPAND_BUTTON);
			_expandButton.AutoSize = true;
			_expandButton.Text = StringResources.SearchPanel_SearchParameters;
			// The toggle is hidden before its handlers are attached, so no layout rebuild runs
			// before _layout is assigned below, and the first constraints place the panel at the
			// container top.
			_expandButton.IsVisible = false;
			_expandButton.VisibleChanged += expandButton_VisibleChanged;
			_expandButton.CheckedChanged += expandButton_CheckedChanged;

			_searchButton.Click += onSearchButtonClick;

			// Controls are added before any constraint is set on them.
			addControlsToCollection();

			Layout = _layout = new SpringLayout();

			setConstraintsToControls();
		}

		public void UpdateButtonToolTipTitles(int currentsSelection)
		{
			// Example: currentsSelection 5 gives a previous title ending in 4 and a next title
			// ending in 6.
			_previousSearchButton.ToolTipInfo.Title = string.Format("{0} {1}", StringResources.ObjectiveTreeViewWithSearch_PreviousSearch_ToolTipTitle,
				currentsSelection - 1);
			_nextSearchButton.ToolTipInfo.Title = string.Format(
				"{0} {1}",
				StringResources.ObjectiveTreeViewWithSearch_NextSearch_ToolTipTitle,
				currentsSelection + 1);
		}

		public ArchiveSearchPanel SearchPanel
		{
			get { return _archiveSearchPanel; }
		}

		public string EventsCount
		{ 
			set { _labelCount.Text = value; } 
		}

		public event EventHandler SearchRequest;

		/// <summary>
		/// Forwarded events attach directly to the button, so handlers receive the button as sender
		/// and this class has no raising code for them.
		/// </summary>
		public event EventHandler PreviousSearchRequest
		{
			add { _previousSearchButton.Click += value; }
			remove { _previousSearchButton.Click -= value; }
		}

		public event EventHandler NextSearchRequest
		{
			add { _nextSearchButton.Click += value; }
			remove { _nextSearchButton.Click -= value; }
		}

		public event EventHandler ExpandToggled
		{
			add { _expandButton.CheckedChanged += value; }
			remove { _expandButton.CheckedChanged -= value; }
		}

		/// <summary>
		/// Enabling also restores the default search caption and sets IsSearchAvailable to true;
		/// disabling leaves both unchanged.
		/// </summary>
		public void SearchEnable(bool enable)
		{
			_searchButton.IsEnabled = enable;
			if (enable)
			{
				SearchAvailable(true);
			}
		}

		public bool IsSearchAvailable { get; private set; }

		public void SearchAvailable(bool available)
		{
			// When unavailable the button shows a stop caption instead of the default search
			// caption; a click raises SearchRequest in either state.
			setButtonText(_searchButton, available ? StringResources.ObjectiveTreeViewWithSearch_DefaultSearchString : StringResources.DiscoveredIpDeviceManager_SearchStop);

			IsSearchAvailable = available;
		}

		public void UpdateExpandableView(Size videoFrameSize, int videoMonitorHeight)
		{
			// The toggle appears only for frames taller than three quarters of the monitor: with a
			// monitor height of 800 the limit is 600, so a 640-high frame shows it and a 600-high
			// frame hides it.
			bool visible = videoFrameSize.Height > videoMonitorHeight * 0.75;
			_expandButton.IsVisible = visible;
			if (!visible)
			{
				// Hiding also clears the auto-expand flag and switches the toggle off, so the next
				// tall frame expands the panel again.
				ResetPanelStateForNewCamera();
				return;
			}

			// Once the panel has been expanded automatically, repeated calls return here without
			// forcing the toggle back on, which keeps whatever the user chose.
			if (visible == _isVideoOrientationChanged) return;

			_expandButton.IsToggleOn = visible;
			_isVideoOrientationChanged = visible;
		}

		public void ResetPanelStateForNewCamera()
		{
			_isVideoOrientationChanged = false;
			_expandButton.IsToggleOn = false;
		}

		public void CollapseExpandPanel()
		{
			_expandButton.IsToggleOn = false;
		}

		private void updateSearchPanelVisibility()
		{
			// The panel shows whenever the toggle is hidden, and otherwise only while the toggle
			// is on.
			_archiveSearchPanel.IsVisible = !_expandButton.IsVisible || _expandButton.IsToggleOn;
		}

		private void setButtonText(ICompositeBackgroundButton button, string text)
		{
			CallHelper.AsyncMarshalToUiIfRequired(() =>
			{
				button.Text = text;
				// The minimum width is the measured caption width plus the horizontal text margin,
				// and the height is fixed at 24; for example, an 80 px caption with a 10 px margin
				// gives 90 × 24.
				button.MinimumSize = new Size(
					TextureManager
						.MeasureText(_searchButton.Text, Fonts.THEME_SMALL,
							TextFormatFlags.Default).Width +
					_searchButton.SimpleButtonStyle.TextMargin.Horizontal,
					BUTTON_MIN_HEIGHT);
			});
		}

		public void PreviousSearchAvailable(bool available)
		{
			_previousSearchButton.IsEnabled = available;
		}

		public void NextSearchAvailable(bool available)
		{
			_nextSearchButton.IsEnabled = available;
		}

		private void onSearchButtonClick(object sender, EventArgs e)
		{
			// Focus leaves the search panel before subscribers run.
			_archiveSearchPanel.ReleaseFocus();
			CallHelper.Call(SearchRequest, sender, e);
		}

		private void addControlsToCollection()
		{
			Controls.Add(_previousSearchButton);
			Controls.Add(_nextSearchButton);
			Controls.Add(_searchButton);
			Controls.Add(_archiveSearchPanel);
			Controls.Add(_labelCount);
			Controls.Add(_expandButton);
		}

		private void setConstraintsToControls()
		{
			setConstraintToSearchButtons();
			setConstraintToArchiveSearchModeSwitcher();
		}

		private void setConstraintToArchiveSearchModeSwitcher()
		{
			// Old constraints for these two controls are removed first because the panel's top
			// anchor differs between the two branches.
			_layout.RemoveLayoutControl(_archiveSearchPanel);
			_layout.RemoveLayoutControl(_expandButton);

			if (_expandButton.IsVisible)
			{
				_layout.SetConstraint(Edge.Left, _expandButton, 0, Edge.Left, this);
				_layout.SetConstraint(Edge.Right, _expandButton, 0, Edge.Right, this);
				_layout.SetConstraint(Edge.Top, _expandButton, 0, Edge.Top, this);

				// With the toggle visible, the toggle spans the top of the container and the panel
				// starts right under it.
				_layout.SetConstraint(Edge.Top, _archiveSearchPanel, 0, Edge.Bottom, _expandButton);
			}
			else
			{
				_layout.SetConstraint(Edge.Top, _archiveSearchPanel, 0, Edge.Top, this);
			}

			// The panel's bottom sits 11 px above the search button's top, and the panel spans the
			// full width.
			_layout.SetConstraint(Edge.Bottom, _archiveSearchPanel, -LAYOUT_PADDING, Edge.Top, _searchButton);
			_layout.SetConstraint(Edge.Left, _archiveSearchPanel, 0, Edge.Left, this);
			_layout.SetConstraint(Edge.Right, _archiveSearchPanel, 0, Edge.Right, this);
		}

		private void setConstraintToSearchButtons()
		{
			// удаляем ранее установленные ограничения, чтобы не сбивать пересчет
			_layout.RemoveLayoutControl(_previousSearchButton);
			_layout.RemoveLayoutControl(_nextSearchButton);
			_layout.RemoveLayoutControl(_searchButton);

			_layout.SetConstraint(Edge.Bottom, _searchButton, -LAYOUT_PADDING, Edge.Bottom, this);
			// The search button is centred 20 px left of the container centre and sits 11 px above
			// its bottom. The previous and next buttons sit 11 px off its left and right sides
			// with their centres 1 px higher, and the count label sits 11 px from the right edge
			// on the same line.
			_layout.SetConstraint(Edge.HorizontalCenter, _searchButton, -20, Edge.HorizontalCenter, this);
			_layout.SetConstraint(Edge.VerticalCenter, _nextSearchButton, -1, Edge.VerticalCenter, _searchButton);
			_layout.SetConstraint(Edge.Left, _nextSearchButton, LAYOUT_PADDING, Edge.Right, _searchButton);
			_layout.SetConstraint(Edge.VerticalCenter, _previousSearchButton, -1, Edge.VerticalCenter, _searchButton);
			_layout.SetConstraint(Edge.Right, _previousSearchButton, -LAYOUT_PADDING, Edge.Left, _searchButton);
			_layout.SetConstraint(Edge.VerticalCenter, _labelCount, -1, Edge.VerticalCenter, _searchButton);
			_layout.SetConstraint(Edge.Right, _labelCount, -LAYOUT_PADDING, Edge.Right, this);
		}

		void ISearchFragmensControlContainer.OnClientSizeChanged(Size clientSize)
		{
			// Size changes are passed on to the panel unchanged.
			_archiveSearchPanel.OnClientSizeChanged(clientSize);
		}

		private void expandButton_VisibleChanged(object sender, EventArgs e)
		{
			updateSearchPanelVisibility();
			// Constraints are rebuilt because the panel's top anchor depends on whether the toggle
			// is visible.
			setConstraintsToControls();
		}

		private void expandButton_CheckedChanged(object sender, EventArgs e)
		{
			// A checked change only affects whether the panel is shown; the layout stays as it is.
			updateSearchPanelVisibility();
		}
	}
}
