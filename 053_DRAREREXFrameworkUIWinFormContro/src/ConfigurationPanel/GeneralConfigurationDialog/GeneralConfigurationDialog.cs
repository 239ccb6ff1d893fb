/*
 * Hosts one editor control at a time in the main panel, with an optional side panel placed to the
 * editor's right. ShowEditor swaps editors and removes any side panel first; ShowSidePanel
 * requires an editor to be shown already, and layoutSidePanel sizes it relative to that editor.
 * Resizing the main panel re-runs the side-panel layout. Applying a skin rebuilds the tree-view
 * image list. All of this state lives in the _lastVisibleEditor and _sidePanel fields.
 */
namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using DRAREREX.Framework.UI.Contracts.Factories;
	using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
	using LocalizableResources;
	using DRAREREX.Framework.Utility.DependencyInjector;
	using DRAREREX.Framework.UI.Contracts;
	using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
	using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;

	/// <summary>
	/// The general configuration dialog (see the <see cref="IGeneralConfigurationDialog"/> interface).
	/// </summary>
	public class GeneralConfigurationDialog : BaseConfigurationDialogWithDisplayableObjects, IGeneralConfigurationDialog
	{
		/// <summary>Gets the controls factory.</summary>
		/// <value>The controls factory.</value>
		public IUIControlsFactory ControlsFactory { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="GeneralConfigurationDialog"/> class.
		/// </summary>
		/// <param name="skinId">The identifier of the skin to use.</param>
		/// <param name="controlsFactory">The controls factory.</param>
	    public GeneralConfigurationDialog(string skinId, IUIControlsFactory controlsFactory)
		    : base(skinId, ConfigurationTabs.ConfigurationTabGeneral, BaseDialogFeatures.OkCancelCompat)
		{
			ControlsFactory = controlsFactory;

            // Starts with the default style; the public setter lets callers replace it later.
            Style = new GeneralConfigurationDialogStyle();

			LeftSideTreeView.Dock = DockStyle.Fill;
			LeftSideTreeViewContainer.Text = StringResources.UIOptionsEditor_LeftGroupTitle;
			// The appearance setter comes from the service locator and is applied to the whole
			// dialog once the tree view and its container are set up.
			var setter = ServiceLocator.GetInstance<IWinFormControlAppearanceSetter>();
			setter.SetAppearance(this);

            // Keeps the side panel's width tied to the main panel's size; layoutSidePanel returns
            // early when there is nothing to place.
            MainPanel.Resize += this.mainPanel_Resize;
		}

        private void mainPanel_Resize(object sender, EventArgs e)
        {
            layoutSidePanel();
        }

        /// <summary>
        /// Gets the style.
        /// </summary>
        /// <value>The style.</value>
        public IGeneralConfigurationDialogStyle Style { get; set; }
        
		/// <summary>Called when a skin was applied.</summary>
		protected override void OnSkinApplied()
		{
			base.OnSkinApplied();

			// Runs after the base handling, so the images are rebuilt once the base class has
			// finished applying the skin.
			refillTreeViewImageList();
		}

		/// <summary>
		/// Gets the icon path name.
		/// </summary>
		/// <value>The icon path name.</value>
		protected override string IconPathPrefix
		{
			get
			{
				// Prefix that this dialog hands to the base class for its icon paths.
				return "GeneralConfiguration.";
			}
		}

		/// <summary>
		/// Refills the tree view image list.
		/// </summary>
		private void refillTreeViewImageList()
		{
			// Clears the list first, so each skin application rebuilds it rather than appending to
			// it.
			ClearImages();

			AddImageForDisplayableObject(DisplayableObjectType.FileOperationsOption);
			AddImageForDisplayableObject(DisplayableObjectType.SplashScreenOption);
			AddImageForDisplayableObject(DisplayableObjectType.BackgroundPictureOption);
			AddImageForDisplayableObject(DisplayableObjectType.WebPageDockingOption);
			AddImageForDisplayableObject(DisplayableObjectType.AppearanceOption);
			AddImageForDisplayableObject(DisplayableObjectType.PersianLocalization);
			AddImageForDisplayableObject(DisplayableObjectType.PersianLocalization2);
			AddImageForDisplayableObject(DisplayableObjectType.PersianLocalization3); 
			AddImageForDisplayableObject(DisplayableObjectType.QuickAccessItemsOption);
			AddImageForDisplayableObject(DisplayableObjectType.ShowDesktopHotZoneOption);
			AddImageForDisplayableObject(DisplayableObjectType.ActiveApplicationsOption);
			AddImageForDisplayableObject(DisplayableObjectType.IdlePictureOption);
			AddImageForDisplayableObject(DisplayableObjectType.WindowShortcutsSection);
			AddImageForDisplayableObject(DisplayableObjectType.OpenWindowByShortcut);
			AddImageForDisplayableObject(DisplayableObjectType.ServerEndPointAddressOption);
			AddImageForDisplayableObject(DisplayableObjectType.CloseWindowByShortcut);
			AddImageForDisplayableObject(DisplayableObjectType.ShowsDependenceOption);
			AddImageForDisplayableObject(DisplayableObjectType.Ap800CompatibleOption);
			AddImageForDisplayableObject(DisplayableObjectType.NavSizeOption);
			AddImageForDisplayableObject(DisplayableObjectType.ForceMediaPlayerLayoutOption);
			AddImageForDisplayableObject(DisplayableObjectType.EnableKioskModeOption);
			AddImageForDisplayableObject(DisplayableObjectType.HideTaskBarOption);
			AddImageForDisplayableObject(DisplayableObjectType.PortableModeOption);

            // The watermark preview side panel gets an image entry as well as the option nodes
            // above.
            AddImageForDisplayableObject(DisplayableObjectType.SecurityPolicyWatermarkPreviewPanel);
        }

		/// <summary>
		/// Shows the editor.
		/// </summary>
		/// <param name="editorToShow">The editor to show.</param>
		public void ShowEditor(Control editorToShow)
		{
			// Reselecting the current editor does nothing, so an open side panel stays in place.
			if (_lastVisibleEditor == editorToShow)
			{
				return;
			}

			try
			{
				// The finally block pairs this with ResumeLayout, so layout resumes even if
				// placing the editor throws.
				SuspendLayout();

                // hide the previous editor
                HideSidePanel();

				if (_lastVisibleEditor != null)
				{
					_lastVisibleEditor.Visible = false;
					MainPanel.Controls.Remove(_lastVisibleEditor);
				}

				// show selected editor
				_lastVisibleEditor = editorToShow;
				if (editorToShow != null)
				{
					// The editor stays hidden while it is added and placed, and is shown only at
					// its final bounds.
					editorToShow.Visible = false;
					MainPanel.Controls.Add(editorToShow);
					// Fill-docked editors are placed at the main panel's size, and other editors
					// keep their own size.
					PlaceControlOnTheMainPanel(editorToShow, (editorToShow.Dock == DockStyle.Fill) ? MainPanel.Size : editorToShow.Size, editorToShow.Padding, null, null);
					editorToShow.Visible = true;
					// Forces an immediate repaint of the newly shown editor.
					editorToShow.Update();
				}
			}
			finally
			{
				ResumeLayout(true);
			}
		}

        public void ShowSidePanel(Control sidePanel)
        {
            // The side panel is positioned relative to the editor, so it is ignored when no editor
            // is shown.
            if(sidePanel == null || _lastVisibleEditor == null)
            {
                return;
            }

            // hide last panel
            HideSidePanel();

            _sidePanel = sidePanel;

            // Hidden during layout so it first appears at its computed bounds.
            sidePanel.Visible = false;

            MainPanel.Controls.Add(sidePanel);

            layoutSidePanel();

            sidePanel.Visible = true;

            // The preview panel gets another relayout once it is visible and hosted.
            if(sidePanel is SecurityPolicyWatermarkPreviewPanel securityPolicyWatermarkPreviewPanel)
            {
                securityPolicyWatermarkPreviewPanel.RelayoutAfterHosted();
            }
        }

        private void layoutSidePanel()
        {
            if (_sidePanel == null || _lastVisibleEditor == null || BaseStyle == null)
            {
                return;
            }

            var padding = BaseStyle.DefaultPaddingForDialogControls;

            // Example: padding Left 10 and Top 8 give a 10-pixel gap after the editor and a
            // 5-pixel right margin. With the editor's Right at 400, left is 410. A 1200-wide panel
            // gives a width of 785, while a 900-wide panel gives 485, which is raised to the 580
            // minimum.
            int paddingRightsBetween = padding.Left / 2;
            int paddingLeftBetween = padding.Left;
            int paddingBottom = paddingRightsBetween;
            int left = _lastVisibleEditor.Right + paddingLeftBetween;
            int top = padding.Top;
            int width = Math.Max(580, MainPanel.ClientSize.Width - left - paddingBottom);

            _sidePanel.Location = new Point(left, top);
            _sidePanel.Width = width;

            // Matches the editor's height, except for the preview panel, which computes its own
            // bounds and height first.
            int height = _lastVisibleEditor.Height;
            if(_sidePanel is SecurityPolicyWatermarkPreviewPanel securityPolicyWatermarkPreviewPanel)
            {
                securityPolicyWatermarkPreviewPanel.UpdateLayoutBounds();
                height = securityPolicyWatermarkPreviewPanel.Height;
                securityPolicyWatermarkPreviewPanel.RelayoutAfterHosted();
            }
            _sidePanel.Size = new Size(width, height);
            // Applies the new bounds to the side panel's children right away.
            _sidePanel.PerformLayout();
        }

        /// <summary>
        /// Public entry point for re-running the side-panel layout, for example after the side
        /// panel's content changes.
        /// </summary>
        public void RelayoutSidePanel()
        {
            layoutSidePanel();
        }

        /// <summary>
        /// Does nothing when no side panel is shown. Both show methods call it first, so at most
        /// one side panel is hosted at a time.
        /// </summary>
        public void HideSidePanel()
        {
            if (_sidePanel == null)
            {
                return;
            }
            _sidePanel.Visible = false;

            MainPanel.Controls.Remove(_sidePanel);

            _sidePanel = null;
        }

        /// <summary>
        /// Editor currently hosted in the main panel, or null. It is the anchor for side-panel
        /// layout.
        /// </summary>
        private Control _lastVisibleEditor;
        /// <summary>
        /// Side panel currently hosted, or null once hidden.
        /// </summary>
        private Control _sidePanel;
    }
}
