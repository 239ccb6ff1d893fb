/*
 * Base control for configuration dialogs that themes itself once, when it first gets a parent. The
 * constructor creates the tooltip container and a default BaseConfigurationDialogStyle, resolves
 * the theme manager from the service locator and turns on double-buffered user painting. On the
 * first non-null Parent the theme is applied, then OnSkinApplied calls the RealignDialogControls
 * hook, which subclasses override to lay out their controls. CreateMainPanel only builds a
 * filling, scrolling panel; the subclass adds it where it wants.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
	public class BaseConfigurationDialog : BaseWinFormsControl, IConfigurationDialog, IWinFormsControl, IDisposable, IThemeable
	{
		private readonly IThemeManager _themeManager;

		private bool _isThemeApplied;

		/// <summary>
		/// Limits RealignDialogControls to one run, even if a subclass calls OnSkinApplied again.
		/// </summary>
		private bool _isSkinApplied;

		protected NonFlickerPanel MainPanel;

		private IContainer components;

		public string SkinId { get; protected set; }

		public virtual IConfigurationDialogStyle BaseStyle { get; set; }

		public ConfigurationTabs TabId { get; protected set; }

		public ToolTip ToolTip { get; private set; }

		public bool IsEnabled
		{
			get
			{
				return Control.Enabled;
			}
			set
			{
				Control.Enabled = value;
				// A disabled dialog shows the wait cursor; enabling it restores the default
				// cursor.
				base.Cursor = (value ? Cursors.Default : Cursors.WaitCursor);
			}
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			// Removal from a parent (null Parent) does nothing, and later reparenting never
			// reapplies the theme.
			if (Parent != null && !_isThemeApplied)
			{
				// The theme is applied before realignment, so RealignDialogControls overrides run
				// on the themed control.
				_themeManager.Apply(this);
				OnSkinApplied();
				_isThemeApplied = true;
			}
		}

		protected virtual void OnSkinApplied()
		{
			if (!_isSkinApplied)
			{
				RealignDialogControls();
				_isSkinApplied = true;
			}
		}

		protected void CreateMainPanel()
		{
			MainPanel = new NonFlickerPanel(0);
			MainPanel.BackColor = OemUiTuning.RootLevelColor;
			MainPanel.Name = "MainPanel";
			MainPanel.Dock = DockStyle.Fill;
			MainPanel.Padding = new Padding(0);
			MainPanel.Margin = new Padding(0);
			MainPanel.AutoScroll = true;
		}

		protected BaseConfigurationDialog()
		{
			InitializeComponent();
			BaseStyle = new BaseConfigurationDialogStyle();
			_themeManager = ServiceLocator.GetInstance<IThemeManager>();
			// Together these styles make the control paint everything itself during WM_PAINT into
			// an off-screen buffer, which reduces flicker.
			base.SetStyle(ControlStyles.AllPaintingInWmPaint, value: true);
			base.SetStyle(ControlStyles.UserPaint, value: true);
			base.SetStyle(ControlStyles.OptimizedDoubleBuffer, value: true);
		}

		protected virtual void RealignDialogControls()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			ToolTip = new System.Windows.Forms.ToolTip(components);
		}
	}
}
