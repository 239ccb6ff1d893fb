namespace DRAREREX.System.Map
{
    using global::System;
    using global::System.ComponentModel;
    using global::System.Drawing;
    using global::System.Threading;
    using global::System.Windows.Forms;
    using DRAREREX.BusinessLayer.Contracts.Map;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.MapDialog;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.GraphicControls.Dialog;
    using DRAREREX.Framework.UI.LocalizableResources;
    using Label = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label;
    using TextBox = DRAREREX.Framework.UI.GraphicControls.UniversalControls.TextBox;
    using Map = DRAREREX.BusinessLayer.Model.Map.Map;

    /// <summary>
    /// Dialog for creating a raster map (name and image file) or editing a map's name and image. The map given
    /// (a copy when editing) is changed only when Apply passes the name validation.
    /// </summary>
    public sealed class MapDialog : Dialog, IMapDialog
    {
        private readonly Label _nameLabel = new Label(StringResources.Global_Name);
        private readonly TextBox _nameBox = new TextBox(true, true);
        private readonly Label _fileLabel = new Label(StringResources.FileBrowserEditor_File);
        private readonly TextBox _fileBox = new TextBox(true, true);
        private IMap _map;

        public MapDialog(IUIControlsFactory controlsFactory, string caption, string extensionFilter, Size mapViewSize,
            IMap map = null, string guidChild = null)
            : base(controlsFactory, null)
        {
            Caption = caption;
            _map = map;
            _nameBox.Text = map?.Name ?? string.Empty;
            _fileBox.Text = map?.ImageResource?.SourceFileName ?? string.Empty;
            ContentPanel.Controls.Add(_nameLabel);
            ContentPanel.Controls.Add(_nameBox);
            ContentPanel.Controls.Add(_fileLabel);
            ContentPanel.Controls.Add(_fileBox);
            ContentPanelLayout.SetConstraint(Edge.Top, _nameLabel, FIELDS_MARGIN, Edge.Top, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Left, _nameLabel, FIELDS_MARGIN, Edge.Left, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Top, _nameBox, 5, Edge.Bottom, _nameLabel);
            ContentPanelLayout.SetConstraint(Edge.Left, _nameBox, FIELDS_MARGIN, Edge.Left, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Right, _nameBox, -FIELDS_MARGIN, Edge.Right, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Top, _fileLabel, FIELDS_MARGIN, Edge.Bottom, _nameBox);
            ContentPanelLayout.SetConstraint(Edge.Left, _fileLabel, FIELDS_MARGIN, Edge.Left, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Top, _fileBox, 5, Edge.Bottom, _fileLabel);
            ContentPanelLayout.SetConstraint(Edge.Left, _fileBox, FIELDS_MARGIN, Edge.Left, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Right, _fileBox, -FIELDS_MARGIN, Edge.Right, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Bottom, ApplyButton, -FIELDS_MARGIN, Edge.Bottom, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Right, CancelButton, -FIELDS_MARGIN, Edge.Right, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Bottom, CancelButton, -FIELDS_MARGIN, Edge.Bottom, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Right, ApplyButton, -FIELDS_MARGIN, Edge.Left, CancelButton);
            Size = new Size(400, 200);
        }

        public IMap Map => _map;

        public event EventHandler<CancelEventArgs> MapNameValidating;

        public void Show(IMouseSupport owner, Action<IMapDialog> onClosed)
        {
            Closed += (sender, e) => onClosed(this);
            Show(owner);
        }

        /// <summary>
        /// A new map is a raster map of the image file chosen; a changed file gives the map a new image resource.
        /// An empty or duplicate name (refused by a MapNameValidating handler) keeps the dialog open.
        /// </summary>
        protected override void ApplyButtonClicked()
        {
            if (string.IsNullOrEmpty(_nameBox.Text.Trim()))
            {
                return;
            }
            var map = _map ?? new Map(Guid.NewGuid(), string.Empty, string.Empty);
            map.Name = _nameBox.Text.Trim();
            var args = new CancelEventArgs();
            MapNameValidating?.Invoke(this, args);
            if (args.Cancel)
            {
                ShowErrorMessageBox(StringResources.MapNameUsedErrorText);
                return;
            }
            try
            {
                if (!string.IsNullOrEmpty(_fileBox.Text) && _fileBox.Text != map.ImageResource?.SourceFileName)
                {
                    map.ImageResource = new AsyncMapImageLoadCommand(_fileBox.Text, new MapSystemFactory(), int.MaxValue)
                        .LoadMapImageAsync(map.Id, CancellationToken.None).Result;
                }
            }
            catch (AggregateException ex)
            {
                ShowErrorMessageBox(ex.InnerException.Message);
                return;
            }
            _map = map;
            base.ApplyButtonClicked();
        }
    }
}
