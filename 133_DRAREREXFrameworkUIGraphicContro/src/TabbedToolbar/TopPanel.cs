using System;

using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.TopPanel;

namespace DRAREREX.Framework.UI.GraphicControls.TabbedToolbar
{
	#region class TopPanel

	/// <summary>
	/// The top panel class.
	/// </summary>
	public class TopPanel : Widget.Widget, ITopPanel
	{
		#region public constants

		/// <summary>
		/// The skin id of UnPin button.
		/// </summary>
		public const string UNPIN_TOP_PANEL_BUTTON_SKIN_ID = "{87A75264-4D94-4dba-9776-4C7EED7205A8}";

		/// <summary>
		/// The skin id of Pin button.
		/// </summary>
		public const string PIN_TOP_PANEL_BUTTON_SKIN_ID = "{333C76D1-2324-4B0F-82EA-0D07E909E826}";

		/// <summary>
		/// The skin id of Minimaze to tray button.
		/// </summary>
		public const string MINIMIZE_TO_TRAY_BUTTON_SKIN_ID = "{601A0E13-9758-4a67-B1B2-45C8C1504D3F}";

		/// <summary>
		/// The skin id of separator.
		/// </summary>
		public const string SEPARATOR_SKIN_ID = "{9C6E063C-4E56-4014-AA50-8006D1C2D2A0}";

		#endregion

		#region private fields

		/// <summary>
		/// The minimize button.
		/// </summary>
		private ISimpleButton _minimizeToTrayButton = null;

		/// <summary>
		/// The control layout.
		/// </summary>
		private readonly Layouts.SpringLayout _layout;

		/// <summary>
		/// The tabbed toolbar.
		/// </summary>
		private ITabbedToolbar _tabbedToolbar = null;

		/// <summary>
		/// The CanMinimize.
		/// </summary>
		private bool _canMinimize = false;

		/// <summary>
		/// The pinned status flag.
		/// </summary>
		private bool _pinned = false;

		/// <summary>
		/// The monitoring state flag.
		/// </summary>
		private bool _isMonitoringState = false;

		/// <summary>
		/// The video wall monitor state flag.
		/// </summary>
		private readonly bool _useVideoWallModeOnMainMonitor;

		#endregion

		#region ITopPanel Members

		/// <summary>
		/// The minimize to tray requested event.
		/// </summary>
		public event EventHandler MinimizeToTrayRequested
		{
			// The button is created in the constructor, so handlers attached here are forwarded
			// straight to its Click; there is no separate event field.
			add { _minimizeToTrayButton.Click += value; }
			remove { _minimizeToTrayButton.Click -= value; }
		}

		/// <summary>
		/// Fires when the panel is pinned or unpinned.
		/// </summary>
		public event EventHandler PinnedStateChanged;

		public int PanelHeight { get; set; }

		/// <summary>
		/// Flag indicates have panel a minimize button or not.
		/// </summary>
		public bool CanMinimize {
			get { return _canMinimize; }
			set {
				_canMinimize = value;
				// Throws if called before createButtons, because the button is null until then.
				_minimizeToTrayButton.IsVisible = _canMinimize;
			}
		}

		/// <summary>
		/// Gets/Sets the tabbed toolbar.
		/// </summary>
		public ITabbedToolbar TabbedToolbar
		{
			get { return _tabbedToolbar; }
			set { updateTabbedToolbar(value); }
		}

		/// <summary>
		/// Gets the Unpin button.
		/// </summary>
		public ISimpleButton UnPinButton { get; private set; }

		/// <summary>
		/// Gets the Pin button.
		/// </summary>
		public ISimpleButton PinButton { get; private set; }

		/// <summary>
		/// Gets or sets the pinned status flag.
		/// </summary>
		public bool Pinned
		{
			get
			{
				return _pinned;
			}

			set
			{
				// Setting the same value again does nothing, so PinnedStateChanged fires only on a
				// real change.
				if (_pinned != value)
				{
					_pinned = value;
					// Exactly one of the two buttons is visible; both share the same top right
					// spot in the layout.
					PinButton.IsVisible = !_pinned;
					UnPinButton.IsVisible = _pinned;
					onPinnedStateChanged();
				}
			}
		}

		/// <summary>
		/// Gets/Sets the monitoring state flag.
		/// </summary>
		public bool IsMonitoringState
		{
			get
			{
				return _isMonitoringState;
			}

			set
			{
				_isMonitoringState = value;
				// In video wall mode on the main monitor both pin buttons stay disabled whatever
				// the monitoring state; otherwise they follow it.
				PinButton.IsEnabled = !_useVideoWallModeOnMainMonitor && _isMonitoringState;
				UnPinButton.IsEnabled = !_useVideoWallModeOnMainMonitor && _isMonitoringState;
			}
		}

		#endregion

		#region Public Constructors
		/// <summary>
		/// The constructor.
		/// </summary>
		/// <param name="isPinned">
		/// The pinned state flag.
		/// </param>
		public TopPanel(IGraphicControlsFactory factory, bool isPinned, IGraphicControlRenderer renderer)
			: base(string.Empty, renderer, factory.LayerFactory)
		{
			_layout = new Layouts.SpringLayout();
			// The field is set directly rather than through Pinned, so no PinnedStateChanged is
			// raised and the buttons are not touched yet; createButtons reads this value to set
			// their visibility.
			_pinned = isPinned;
			_isMonitoringState = false;
			IsVisible = isPinned;
			// Read once at construction, so a later change to the video wall option does not reach
			// this panel until it is rebuilt.
			_useVideoWallModeOnMainMonitor = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<BusinessLayer.Contracts.IBusinessLayerProvider>().MainConfigurationManager.UIOptions.UseVideoWallModeOnMainMonitor;

			// Must run before initPanel, which reads the minimize button.
			createButtons(factory);
			initPanel();
		}
		#endregion
		#region Protected methods

		/// <summary>
		/// see <see cref="Design.Skins.Skin.Apply"/>
		/// </summary>
		protected override void OnSkinApplied()
		{
			// Only the height is forced; the width is kept as it is, so PanelHeight must be set
			// before the skin is applied to take effect.
			Size = new global::System.Drawing.Size(Width, PanelHeight);

			base.OnSkinApplied();
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Arrange panel controls, register event handlers and etc.
		/// </summary>
		private void initPanel()
		{
			Layout = _layout;

			ClippingState = true;

			_minimizeToTrayButton.IsVisible = CanMinimize;
		}

		/// <summary>
		/// Creates the buttons.
		/// </summary>
		private void createButtons(IGraphicControlsFactory factory)
		{
			UnPinButton = factory.CreateSimpleButton(UNPIN_TOP_PANEL_BUTTON_SKIN_ID);
			UnPinButton.ToolTipInfo.Title = LocalizableResources.StringResources.TopPanel_UnPinButtonToolTip;
			UnPinButton.IsVisible = _pinned;
			UnPinButton.AutoSize = true;
			//It will be enabled by dynamically component state. See also Widget.OnDynamicUpdateComponents
			UnPinButton.IsEnabled = false;

			PinButton = factory.CreateSimpleButton(PIN_TOP_PANEL_BUTTON_SKIN_ID);
			PinButton.ToolTipInfo.Title = LocalizableResources.StringResources.TopPanel_PinButtonToolTip;
			PinButton.IsVisible = !_pinned;
			PinButton.AutoSize = true;
			//It will be enabled by dynamically component state. See also Widget.OnDynamicUpdateComponents
			PinButton.IsEnabled = false;

			_minimizeToTrayButton = factory.CreateSimpleButton(MINIMIZE_TO_TRAY_BUTTON_SKIN_ID);
			_minimizeToTrayButton.AutoSize = true;
			_minimizeToTrayButton.ToolTipInfo.Title =
				LocalizableResources.StringResources.TopPanel_MinimizeToTrayButtonToolTip;

			_layout.SetConstraint(Edge.Right, UnPinButton, 0, Edge.Right, this);
			_layout.SetConstraint(Edge.Top, UnPinButton, 0, Edge.Top, this);

			_layout.SetConstraint(Edge.Right, PinButton, 0, Edge.Right, this);
			_layout.SetConstraint(Edge.Top, PinButton, 0, Edge.Top, this);

			_layout.SetConstraint(Edge.Right, _minimizeToTrayButton, 0, Edge.Right, this);
			// The minimize button sits under the unpin button; the pin button shares the unpin
			// button's position, so the same offset holds in either pinned state.
			_layout.SetConstraint(Edge.Top, _minimizeToTrayButton, 0, Edge.Bottom, UnPinButton);

			Controls.Add(_minimizeToTrayButton);
			Controls.Add(UnPinButton);
			Controls.Add(PinButton);
		}

		/// <summary>
		/// Updates the tabbed toolbar.
		/// </summary>
		private void updateTabbedToolbar(ITabbedToolbar value)
		{
			removeCurrentTabbedToolbarIfIsNecessary(value);
			addTabbedToolbar(value);
		}

		/// <summary>
		/// Raises PinnedStateChanged event.
		/// </summary>
		private void onPinnedStateChanged()
		{
			Framework.Utility.CallHelper.Call(PinnedStateChanged, this);
		}

		/// <summary>
		/// Removes the current tabbed toolbar if it is necessary.
		/// </summary>
		/// <param name="value">
		/// the toolbar.
		/// </param>
		private void removeCurrentTabbedToolbarIfIsNecessary(ITabbedToolbar value)
		{
			// The old toolbar is removed only when a different one is given; passing null removes
			// it from the controls and clears the field.
			if (value != _tabbedToolbar && _tabbedToolbar != null)
			{
				Controls.Remove(_tabbedToolbar);
				_tabbedToolbar = null;
			}
		}

		/// <summary>
		/// Adds the new tabbed toolbar.
		/// </summary>
		/// <param name="toolbar">
		/// The toolbar.
		/// </param>
		private void addTabbedToolbar(ITabbedToolbar toolbar)
		{
			// Same instance or null: nothing is added, which keeps a toolbar from being added
			// twice.
			if (toolbar == _tabbedToolbar || toolbar == null)
			{
				return;
			}

			_tabbedToolbar = toolbar;
			// The toolbar stretches from the left edge up to the left edge of the unpin button,
			// leaving room for the right-hand buttons.
			_layout.SetConstraint(Edge.Right, _tabbedToolbar, 0, Edge.Left, UnPinButton);
			_layout.SetConstraint(Edge.Top, _tabbedToolbar, 0, Edge.Top, this);
			_layout.SetConstraint(Edge.Bottom, _tabbedToolbar, 0, Edge.Bottom, this);
			_layout.SetConstraint(Edge.Left, _tabbedToolbar, 0, Edge.Left, this);
			Controls.Add(_tabbedToolbar);
		}

		#endregion

		#region Overrides

		protected override Framework.Utility.CustomUIA.FragmentProvider UIAProviderFabric()
		{
			return new CustomUIA.TopPanel_UIAProvider(this);
		}

		#region UIA HelpText

		public override Framework.Utility.CustomUIA.HelpText HelpText
		{
			get
			{
				Framework.Utility.CustomUIA.HelpText ht = base.HelpText;
				ht.AddValue("PanelHeight", PanelHeight);
				ht.AddValue("CanMinimize", CanMinimize);
				ht.AddValue("Pinned", Pinned);
				ht.AddValue("IsMonitoringState", IsMonitoringState);
				return ht;
			}
		}

		#endregion

		#endregion
	}

	#endregion
}
