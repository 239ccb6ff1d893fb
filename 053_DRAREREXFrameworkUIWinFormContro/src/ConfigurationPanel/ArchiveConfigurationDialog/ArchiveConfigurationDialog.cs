/*
 * Hosts the archive page of the configuration dialog, with a tree of displayable objects on the
 * left and, in MainPanel, an editor for the selected one. Tree icons are rebuilt when a skin is
 * applied, and AddArchiveImageToTreeView adds one icon per archive color. The Remove button
 * appears only for archive and archive-creator nodes. ShowEditor asks the descriptor for an editor
 * and swaps it into MainPanel after disposing the previous one, and HideEditor only disposes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
	public partial class ArchiveConfigurationDialog : BaseConfigurationDialogWithDisplayableObjects, IArchiveConfigurationDialog
	{
	    private readonly IUIControlsFactory _controlsFactory;
        /// <summary>
        /// The editor whose control currently sits in MainPanel, or null.
        /// </summary>
        private IBaseObjectEditor _selectedObjectEditor;
		private IContainer components;

		public ArchiveConfigurationDialog(string skinId, IUIControlsFactory controlsFactory)
			: base(skinId, ConfigurationTabs.Archive, BaseDialogFeatures.DisplayObject | BaseDialogFeatures.AddObject | BaseDialogFeatures.NotifyObjectStatus)
		{
		    _controlsFactory = controlsFactory;
		    // Set before anything else because fillImageList, run from OnSkinApplied, does nothing
		    // while Style is null.
		    Style = new ArchiveConfigurationDialogStyle();
			InitializeComponent();

			LeftSideTreeViewContainer.Text = StringResources.ArchiveConfigurationDialog_LeftGroupTitle;
			// Stays hidden until a node of an archive type is selected.
			ButtonRemove.Visible = false;

			ServiceLocator.GetInstance<IWinFormControlAppearanceSetter>().SetAppearance(this);
		}

		public IArchiveConfigurationDialogStyle Style { get; set; }

		public bool AskUserConfirmationForFormattingDrives(string attentionMessage)
		{
			// Only a Yes result counts as confirmation, and any other way of closing returns
			// false.
			var result = new AttentionFormattingArchiveVolumes(attentionMessage, true).ShowDialog();
			return result == DialogResult.Yes;
		}

		public bool AskUserConfirmationForCreatingEmptyArchive(string[] emptyArchives)
		{
			var message = StringResources.ArchiveConfigurationDialog_CreateEmptyArchiveFormat(string.Join(", ", emptyArchives));
			return ExtendedMessageBox.IsWarningConfirmed(this, message);
		}

		public void AddArchiveImageToTreeView(IDisplayableObject displayableObject, Color color)
		{
			// Without an ImageList there is nowhere to put the icon, so the call is ignored.
			if (LeftSideTreeView.TreeView.ImageList == null)
			{
				return;
			}

			LeftSideTreeView.TreeView.BeginUpdate();

			// The key joins the archive type text with the color text, and Color.Red gives "Color
			// [Red]". Each color therefore gets its own image and indicator variants.
			var indexBase = DisplayableObjectType.Archive + color.ToString();
			var image = getImageFor(color);
			AddImagesForDisplayableObjectWithIndicators(indexBase, image);

			displayableObject.OnStatusChanged();

			LeftSideTreeView.TreeView.EndUpdate();
		}

        public void ShowEditor(IDisplayableObject displayableObject)
	    {
	        // Null when the descriptor is not editor-bindable, and bindSelectedObjectToEditor then
	        // only removes the current editor.
	        var selectedObject = displayableObject.Descriptor as IEditorBindable;

	        displayableObject.Descriptor.AcquireProperties();

	        bindSelectedObjectToEditor(selectedObject);
	    }

	    public void HideEditor()
	    {
	        // Disposing the control also removes it from MainPanel.
	        _selectedObjectEditor?.Control.Dispose();
	        _selectedObjectEditor = null;
	    }

        protected override string IconPathPrefix => "ArchiveConfiguration.";

        protected override void OnSkinApplied()
		{
			base.OnSkinApplied();

			fillImageList();
		}

		protected override void ButtonRemove_Click(object sender, EventArgs e)
		{
			// Removal is handed on through OnDisplayableObjectCollectionDeleted and does not use
			// the base handler.
			OnDisplayableObjectCollectionDeleted();
		}

		protected override void OnDisplayableObjectSelected(IDisplayableObject displayableObject)
		{
			base.OnDisplayableObjectSelected(displayableObject);
			
            // On null the error is logged, and Remove keeps its previous visibility.
            if (displayableObject == null)
            {
                Log.Error($"Tag object in selected tree node is not {nameof(IDisplayableObject)}.");
                return;
            }

			ButtonRemove.Visible = displayableObject.Type == DisplayableObjectType.Archive || displayableObject.Type == DisplayableObjectType.ArchiveCreator;
		}

		protected override bool TryGetCreatingDisplayableObjectType(IDisplayableObject parent, out DisplayableObjectType type)
		{
			// Each new object is an archive creator whatever the parent, so creation is always
			// allowed.
			type = DisplayableObjectType.ArchiveCreator;
			return true;
		}

		private void fillImageList()
		{
			if (Style == null)
			{
				return;
			}
			ClearImages();

			AddImageForDisplayableObject(DisplayableObjectType.ArchivingServer);
			AddImageForDisplayableObject("UnavailableHost", string.Empty);
			// The default new-archive icon is drawn with no color.
			AddImageForDisplayableObject("NewArchive", getImageFor(null), string.Empty);
			AddImageForDisplayableObject(DisplayableObjectType.Root);
			AddImageForDisplayableObject("CreatorNode", string.Empty);
		}

		private Bitmap getImageFor(Color? archiveColor)
		{
			return DrawIcon("NewArchive", null, archiveColor);
		}

        private void bindSelectedObjectToEditor(IEditorBindable selectedObject)
        {
            // Drawing and layout stay suspended while the editor is swapped. The finally block
            // resumes them even after an early return or an exception.
            ControlHelper.SuspendDrawing(MainPanel);
            SuspendLayout();

            try
            {
                _selectedObjectEditor?.Control.Dispose();
                // A null selection, or a descriptor that returns no editor, leaves the panel
                // without an editor.
                _selectedObjectEditor = selectedObject?.GetEditor(_controlsFactory);
                if (_selectedObjectEditor == null)
                {
                    return;
                }

                bindEditor(selectedObject);
                if (_selectedObjectEditor is IBaseArchiveEditor archiveEditor)
                {
                    AssignPropertyGridSite(string.Empty, archiveEditor.PropertyGrid);
                }
                MainPanel.Controls.Add(_selectedObjectEditor.Control);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, and the new editor may then be assigned but not
                // added to MainPanel.
                Log.Error(ex, "Bind editor.");
            }
            finally
            {
                ResumeLayout();
                ControlHelper.ResumeDrawing(MainPanel);
            }
        }

        private void bindEditor(IEditorBindable selectedObject)
        {
            ((ISupportInitialize)_selectedObjectEditor).BeginInit();
            // Fills MainPanel inside its padding. A 400x300 panel with 10 padding on each side
            // gives location (10,10) and size 380x280.
            _selectedObjectEditor.Control.Bounds = new Rectangle(new Point(MainPanel.Padding.Left, MainPanel.Padding.Top), MainPanel.Size - MainPanel.Padding.Size);
            _selectedObjectEditor.ApplySkin();
            // The skin is applied before binding, and both happen between BeginInit and EndInit.
            // An editor that does not implement ISupportInitialize throws, and
            // bindSelectedObjectToEditor catches it.
            _selectedObjectEditor.Bind(selectedObject);
            ((ISupportInitialize)_selectedObjectEditor).EndInit();
        }

        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			// 
			// ArchiveConfigurationDialog
			// 
			Name = "ArchiveConfigurationDialog";
			ResumeLayout(false);
		}
	}
}
