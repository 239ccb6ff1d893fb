/*
 * Stacks a range selector above a column of collapsible panels and keeps one panel's content
 * expanded, like an accordion. Each panel is chained under the previous one with spring
 * constraints. When the height becomes too small for all captions, the selector and a 60-pixel
 * minimum, every panel is collapsed and the expanded one is remembered in _panelToRestore. When
 * the height grows again, that panel is reopened. ContentActivated reports which content is shown,
 * and ZoomOutRequest asks the host for more room. While IsInitialization is set, size changes only
 * try to open the default panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.CollapsiblePanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments
{
	public class ArchiveSearchModeSwitcher : Widget.Widget, IArchiveSearchModeSwitcher
	{
		public event EventHandler ZoomOutRequest;
		public event DataEventHandler<SearchContentInfo> ContentActivated;
		public const string COLLAPSIBLE_PANEL_SKIN_ID = "{58F67276-5323-495C-801D-F9E936191329}";
		public const string COLLAPSIBLE_PANEL_HEADER_SKIN_ID = "{ACCDE4AD-9844-40E8-B826-70F1BCF440FA}";
		/// <summary>
		/// isHeightEnough requires Height to exceed the summed captions plus the range selector
		/// height plus this amount.
		/// </summary>
		private const int MINIMUM_CONTENT_PANEL_HEIGHT = 60;

		public IGraphicControlsFactory ControlsFactory { get; private set; }
		public IArchiveSearchRangeSelector RangeSelector { get; private set; }

		/// <summary>
		/// Pairs each created panel with its content info; keys are the panels the widget owns,
		/// disposes and lays out.
		/// </summary>
		private readonly IDictionary<ICollapsiblePanel, SearchContentInfo> _content = new Dictionary<ICollapsiblePanel, SearchContentInfo>();
		private readonly SpringLayout _springLayout;
		/// <summary>
		/// Panel to expand once there is room again; null means no restore is pending.
		/// </summary>
		private ICollapsiblePanel _panelToRestore;
		/// <summary>
		/// Height seen at the previous OnSizeChanged, used to tell shrinking from growing.
		/// </summary>
		private int _height;
		/// <summary>
		/// Set when a restore was attempted after growth; ProcessZoomFinished then asks for another
		/// zoom-out if a panel is still waiting.
		/// </summary>
		private bool _restoreHeightProcess;
		private bool _isInitialization;


		public ArchiveSearchModeSwitcher(string skinId, IGraphicControlRenderer renderer,
			IGraphicControlsFactory controlsFactory)
			: base(skinId, renderer, controlsFactory.LayerFactory)
		{
			Layout = _springLayout = new SpringLayout();
			ControlsFactory = controlsFactory;
			_height = Height;

			RangeSelector = ControlsFactory.CreateArchiveSearchRangeSelector();
			Controls.Add(RangeSelector);
			// The selector is pinned to the top, left and right edges, so only the height of 88
			// set below is meant to hold.
			_springLayout.SetConstraint(Edge.Left, RangeSelector, 0, Edge.Left, this);
			_springLayout.SetConstraint(Edge.Top, RangeSelector, 0, Edge.Top, this);
			_springLayout.SetConstraint(Edge.Right, RangeSelector, 0, Edge.Right, this);
			RangeSelector.Size = new Size(0, 88);
		}

		public bool IsInitialization
		{
			get
			{
				return _isInitialization;
			}
			set
			{
				if (_isInitialization != value)
				{
					_isInitialization = value;

					// When initialization ends with the default panel still collapsed, that panel
					// is queued for restoring on a later size change.
					if (!_isInitialization && _panelToRestore == null && getDefaultPanel().IsCollapsed)
					{
						_panelToRestore = getDefaultPanel();
					}
				}
			}
		}
		public void InitContent(IEnumerable<SearchContentInfo> contentInfo, SearchContentInfo activeContentInfo)
		{
			// Empty input keeps the current panels instead of clearing them.
			if (contentInfo.Count() == 0)
			{
				return;
			}
			Clear();

			foreach (var info in contentInfo)
			{
				var panel = createPanel(info);
				Controls.Add(panel);
				// Runs before the panel is added to _content, so the first panel hangs under the
				// range selector and each later one under the panel added just before it.
				setContraintsFor(panel);
				_content.Add(panel, info);
			}

			// An unmatched or absent active info falls back to the first panel; panels stay
			// collapsed here, and the chosen one is only queued for restoring and announced.
			var activePair = _content.FirstOrDefault(info => info.Value.Equals(activeContentInfo));

			if (activePair.Key == null)
			{
				activePair = _content.First();
			}

			_panelToRestore = activePair.Key;
			onContentActivated(activePair.Value);
			updateSelectedPanelHeight();
		}

		public void ExpandPanel(SearchContentInfo contentInfo)
		{
			// Panels are matched by caption, not by info equality.
			var contentPanel = _content.Keys.FirstOrDefault(item => item.Caption == contentInfo.Caption);

			if (contentPanel != null)
			{
				onCollapsedChanged(contentPanel);
			}
		}

		public void Clear()
		{
			foreach (var searchContentInfo in _content)
			{
				Controls.Remove(searchContentInfo.Key);
				searchContentInfo.Key.CollapsedChanged -= panel_CollapsedChanged;
				searchContentInfo.Value.ContentPanel.ContentHeightChanged -= contentPanel_ContentHeightChanged;
				searchContentInfo.Key.Dispose();
			}

			_content.Clear();
		}

		/// <summary>
		/// Lookup order: any expanded panel, then the pending restore panel, then content marked
		/// IsDefault, else the default value.
		/// </summary>
		public SearchContentInfo GetCurrentlyActiveContent()
		{
			foreach (var info in _content)
			{
				if (!info.Key.IsCollapsed)
				{
					return info.Value;
				}
			}

			if (_panelToRestore != null)
			{
				foreach (var info in _content)
				{
					if (info.Key == _panelToRestore)
					{
						return info.Value;
					}
				}
			}

			foreach (var info in _content)
			{
				var value = info.Value;
				if (value.IsDefault)
				{
					return info.Value;
				}
			}

			return default(SearchContentInfo);
		}

		/// <summary>
		/// Swaps new content into the panel with the same caption, then asks for a zoom-out if the
		/// space is now too small.
		/// </summary>
		public void UpdatePanel(SearchContentInfo contentInfo)
		{
			var panel = _content.Keys.FirstOrDefault(item => item.Caption == contentInfo.Caption);

			if (panel != null)
			{
				unsubscribeFromPanel(panel);
				insertNewContentInfo(panel, contentInfo);
			}

			checkForProcessZoomOutRequest();
		}
		public void ResetParameters()
		{
			_restoreHeightProcess = false;
			_panelToRestore = null;
		}

		/// <summary>
		/// Example: _height 300 and Height 250 means shrinking, so a collapse is tried; Height 350
		/// means growth, so a restore is tried.
		/// </summary>
		protected override void OnSizeChanged()
		{
			if (IsInitialization)
			{
				tryRestoreDefaultPanel();
				return;
			}

			updateSelectedPanelHeight();
			if (_height > Height)
			{
				tryCollapsePanel();
			}
			if (_height < Height)
			{
				tryRestorePannel();
			}
			_height = Height;
		}
		/// <summary>
		/// Called after the host finishes zooming; a restore still pending after growth triggers
		/// another zoom-out request.
		/// </summary>
		public void ProcessZoomFinished()
		{
			if (IsInitialization)
			{
				tryRestoreDefaultPanel();
			}

			if (_restoreHeightProcess && _panelToRestore != null)
			{
				onZoomOutRequest();
			}
		}

		private void unsubscribeFromPanel(ICollapsiblePanel panel)
		{
			var info = _content[panel];
			info.ContentPanel.ContentHeightChanged -= contentPanel_ContentHeightChanged;
			((ILayoutableControl)_content[panel].ContentPanel).SizeChanged -= contentPanel_ContentHeightChanged;
		}
		private void insertNewContentInfo(ICollapsiblePanel panel, SearchContentInfo contentInfo)
		{
			panel.ContentPanel = contentInfo.ContentPanel;
			panel.ContentPanelExpandedHeight = contentInfo.ContentPanel.ContentHeight;
			panel.Layer = Layer;
			_content[panel] = contentInfo;
			contentInfo.ContentPanel.ContentHeightChanged += contentPanel_ContentHeightChanged;
			((ILayoutableControl)contentInfo.ContentPanel).SizeChanged += contentPanel_ContentHeightChanged;

			if (!panel.IsCollapsed)
			{
				onContentActivated(contentInfo);
			}

			updateSelectedPanelHeight();
		}
		/// <summary>
		/// Example: Height 400, two other panels of 30 each, caption 30 and selector 88 give 400 −
		/// 178 = 222 free, so content 300 expands to 222. Little free space can make the result
		/// negative.
		/// </summary>
		private void updateSelectedPanelHeight()
		{
			var selectedPanel = getSelectedPanel();

			if (selectedPanel != null)
			{
				var panelsSumHeight = _content.Keys.Where(p => p != selectedPanel).Sum(p => p.Height) + selectedPanel.CaptionHeight
									  + RangeSelector.Height;
				var freeHeight = Height - panelsSumHeight;
				var contentHeight = _content[selectedPanel].ContentPanel.ContentHeight;
				selectedPanel.ContentPanelExpandedHeight = Math.Min(freeHeight, contentHeight);
			}
		}
		private void tryRestoreDefaultPanel()
		{
			// Uses the pending panel, else the IsDefault one, else the first; First throws when
			// _content is empty.
			var defaultPair = getDefault();

			if (defaultPair.Key != null && isHeightEnough())
			{
				defaultPair.Key.IsCollapsed = false;
				updateSelectedPanelHeight();
			}
		}
		/// <summary>
		/// Expands the queued panel; if space is still short, everything collapses again and the
		/// panel stays queued, otherwise the queue is cleared.
		/// </summary>
		private void tryRestorePannel()
		{
			_restoreHeightProcess = true;

			if (_panelToRestore != null)
			{
				_panelToRestore.IsCollapsed = false;
				if (!isHeightEnough())
				{
					collapseAllPanels();
				}
				else
				{
					_panelToRestore = null;
				}
			}
		}
		/// <summary>
		/// Unlike getDefault, returns null when no panel is pending or marked default.
		/// </summary>
		private ICollapsiblePanel getDefaultPanel()
		{
			if (_panelToRestore != null)
			{
				return _panelToRestore;
			}

			return _content.FirstOrDefault(info => info.Value.IsDefault).Key;
		}
		/// <summary>
		/// Only a currently expanded panel is queued, so repeated shrinking does not replace the
		/// remembered panel with null.
		/// </summary>
		private void tryCollapsePanel()
		{
			_restoreHeightProcess = false;

			var panelToCollapse = getSelectedPanel();

			if (!isHeightEnough() && panelToCollapse != null)
			{
				_panelToRestore = panelToCollapse;
				collapseAllPanels();
			}
		}
		private ICollapsiblePanel getSelectedPanel()
		{
			return _content.Keys.FirstOrDefault(panel => !panel.IsCollapsed);
		}
		private void collapseAllPanels()
		{
			foreach (var searchContentInfo in _content.Keys)
			{
				searchContentInfo.IsCollapsed = true;
			}
		}

		/// <summary>
		/// New panels start collapsed and listen to both ContentHeightChanged and SizeChanged of
		/// their content, so either change recomputes the expanded height.
		/// </summary>
		private ICollapsiblePanel createPanel(SearchContentInfo searchContentInfo)
		{
			var newPanel = ControlsFactory.CreateCollapsiblePanel(
				COLLAPSIBLE_PANEL_SKIN_ID, COLLAPSIBLE_PANEL_HEADER_SKIN_ID, searchContentInfo.Caption,
				searchContentInfo.CaptionToolTip);
			newPanel.ContentPanel = searchContentInfo.ContentPanel;
			newPanel.ContentPanelExpandedHeight = searchContentInfo.ContentPanel.ContentHeight;
			newPanel.IsCollapsed = true;
			newPanel.CollapsedChanged += panel_CollapsedChanged;
			searchContentInfo.ContentPanel.ContentHeightChanged += contentPanel_ContentHeightChanged;
			((ILayoutableControl)searchContentInfo.ContentPanel).SizeChanged += contentPanel_ContentHeightChanged;
			newPanel.Layer = Layer;

			return newPanel;
		}
		private void setContraintsFor(ICollapsiblePanel panel)
		{
			if (_content.Count == 0)
			{
				_springLayout.SetConstraint(Edge.Top, panel, 0, Edge.Bottom, RangeSelector);
			}
			else
			{
				_springLayout.SetConstraint(Edge.Top, panel, 0, Edge.Bottom, _content.Last().Key);
			}

			_springLayout.SetConstraint(Edge.Left, panel, 0, Edge.Left, this);
			_springLayout.SetConstraint(Edge.Right, panel, 0, Edge.Right, this);
		}
		/// <summary>
		/// A user toggle while a restore is pending moves the restore target to the toggled panel.
		/// </summary>
		private void panel_CollapsedChanged(object sender, EventArgs e)
		{
			var panel = sender as ICollapsiblePanel;
			if (_panelToRestore != null && panel != _panelToRestore)
			{
				_panelToRestore = panel;
			}

			onCollapsedChanged(panel);
		}
		private void contentPanel_ContentHeightChanged(object sender, EventArgs e)
		{
			updateSelectedPanelHeight();
		}

		/// <summary>
		/// Always ends with the given panel expanded and every other panel collapsed, then raises
		/// ContentActivated for that panel's info.
		/// </summary>
		private void onCollapsedChanged(ICollapsiblePanel panel)
		{
			if (panel == null)
			{
				return;
			}

			if (panel.IsCollapsed)
			{
				panel.IsCollapsed = false;
			}

			foreach (var searchContentInfo in _content)
			{
				if (panel == searchContentInfo.Key)
				{
					onContentActivated(searchContentInfo.Value);
				}
				else
				{
					searchContentInfo.Key.IsCollapsed = true;
				}
			}

			updateSelectedPanelHeight();
			checkForProcessZoomOutRequest();
		}
		private void checkForProcessZoomOutRequest()
		{
			if (!isHeightEnough())
			{
				onZoomOutRequest();
			}
		}
		private bool isHeightEnough()
		{
			// Example: three captions of 30 give 90 + 88 + 60 = 238, so Height must be at least
			// 239.
			return Height > _content.Keys.Sum(p => p.CaptionHeight) + RangeSelector.Height + MINIMUM_CONTENT_PANEL_HEIGHT;
		}
		private void onContentActivated(SearchContentInfo contentInfo)
		{
			var handler = ContentActivated;

			if (handler != null)
			{
				handler(this, new DataEventArgs<SearchContentInfo>(contentInfo));
			}
		}
		private KeyValuePair<ICollapsiblePanel, SearchContentInfo> getDefault()
		{
			if (_panelToRestore != null)
			{
				return _content.FirstOrDefault(info => info.Key == _panelToRestore);
			}

			var defaultPair = _content.FirstOrDefault(info => info.Value.IsDefault);

			if (defaultPair.Key == null)
			{
				defaultPair = _content.First();
			}

			return defaultPair;
		}
		private void onZoomOutRequest()
		{
			var handler = ZoomOutRequest;

			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
