/*
 * Provides a camera-picking dialog built around an object tree whose checkboxes feed a
 * caller-owned ObservableCollection. BindSelectedCameras hands the same collection to the tree,
 * and the tree's checked-changed event adds or removes cameras in it. A changing event lets the
 * injected check strategy veto a tick. Show hides two view tabs and then starts the asynchronous
 * tree load with InitialSelectedCameras. An optional button toggles the selection to exactly the
 * cameras of the current layout. The dialog's own Apply and Cancel buttons are hidden, so
 * selection is the only result.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.ObjectTree;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.Dialog
{
    public class CamerasSelectorDialog : SecondaryDialog
    {
        public const string SKIN_ID = "{BC364801-4AF2-4984-A40E-9B8FA0F7C7F4}";
        public const string OBJECT_TREE_SKIN_ID = "{3F90F0C6-97CE-4C8D-918D-A7D5327B780C}";
        public const string OBJECT_TREE_TAB_CONTROL_SKIN_ID = "{707D62E2-E259-45C1-BF1B-F7A4EAD0CD71}";

        /// <summary>
        /// Tab strip under the tree; picking a tab switches the tree's ViewType through
        /// tabControl_ViewSelected.
        /// </summary>
        private readonly IObjectTreeTabControl _tabControl;
        private readonly IObjectTreeView _treeView;
        private readonly IWidget _treeContainer;
        private readonly SpringLayout _treeContainerLayout;
        private readonly IFolder _folder;
        private readonly IBusinessLayerProvider _businessLayerProvider;

        private readonly ICompositeBackgroundButton _selectAllButton;

        public string[] InitialSelectedCameras { get; set; }

        private bool _canSelectAllCamerasFromLayout = true;
        private readonly IItemCheckStrategy _checkStrategy;

        /// <summary>
        /// Caller-supplied collection, null until BindSelectedCameras runs; both handlers that
        /// touch it return early while it is null.
        /// </summary>
        private ObservableCollection<ICameraAdapter> _selectedCameras;
        public bool CanSelectAllCamerasFromLayout
        {
            get { return _canSelectAllCamerasFromLayout; }

            set
            {
                _canSelectAllCamerasFromLayout = value;
                // Hides the button immediately, but the layout branch that leaves room for it is
                // chosen only when UpdateConstraint runs.
                _selectAllButton.IsVisible = value;
            }
        }

        public CamerasSelectorDialog(IUIControlsFactory factory, IGraphicControlRenderer renderer, IItemCheckStrategy checkStrategy)
            : base(SKIN_ID, factory, renderer)
        {
            Caption = StringResources.ArchiveExportNotes_ExportCamerasDialog_Caption;

            _tabControl = ((IGraphicControlsFactory)factory).CreateObjectTreeTabControl(OBJECT_TREE_TAB_CONTROL_SKIN_ID);
            _tabControl.ViewSelected += tabControl_ViewSelected;

            _businessLayerProvider = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();

            // The tree is later loaded from the first folder the business layer lists; with no
            // folders this stays null.
            _folder = _businessLayerProvider.Folders.Items.FirstOrDefault();

            _treeView = new ObjectTreeView(string.Empty, factory, renderer, _businessLayerProvider);

            _treeContainer = ((IGraphicControlsFactory) factory).CreateWidget(OBJECT_TREE_SKIN_ID);
            _treeContainerLayout = new SpringLayout();
            _treeContainer.Layout = _treeContainerLayout;
            _treeContainer.Controls.Add(_treeView);
            _treeContainer.Controls.Add(_tabControl);

            _checkStrategy = checkStrategy;

            _selectAllButton = CreateButton();
            _selectAllButton.Click += selectAllButtonOnClick;
            _selectAllButton.Text = StringResources.ArchiveExportNotes_CamerasSelectorDialog_SelectAll;

            ContentPanel.Controls.Add(_treeContainer);
            ContentPanel.Controls.Add(_selectAllButton);

            // not appropriate functionality here
            ApplyButton.IsVisible = false;
            CancelButton.IsVisible = false;

            _treeView.CameraCheckedChanged += treeView_CameraCheckedChanged;
            _treeView.CameraCheckedChanging += treeView_CameraCheckedChanging;

            // Places the dialog on the factory's dialog layer.
            Layer = ((IGraphicControlsFactory)ControlsFactory).LayerFactory.GetDialogLayer();
        }

        public override void Dispose()
        {
            // Unhooks the button and tree handlers subscribed in the constructor before base
            // disposal.
            _selectAllButton.Click -= selectAllButtonOnClick;
            _treeView.CameraCheckedChanged -= treeView_CameraCheckedChanged;
            _treeView.CameraCheckedChanging -= treeView_CameraCheckedChanging;
            base.Dispose();
        }

        private void selectAllButtonOnClick(object sender, global::System.EventArgs e)
        {
            var currentLayout = _businessLayerProvider.LayoutManager.CurrentLayout;

            if (currentLayout == null || _selectedCameras == null)
            {
                return;
            }

            // Distinct non-empty cameras of the current layout. Cells A, A, B and an empty cell
            // give {A, B}.
            var currentCameras = currentLayout.Cells.Select(c => c.CameraAdapter).Where(adapter => !adapter.IsEmpty).Distinct()
                .ToList();

            if (!currentCameras.Any())
            {
                return;
            }

            var treeItems = _treeView.Items.AllItems().OfType<CheckTreeItem>().ToList();

            // Equal count plus an empty Except means the selection matches the layout set, because
            // the checked handler never adds a duplicate. With {A, B} selected, the click unchecks
            // every tree item. With only {A} selected, it checks A and B and unchecks all other
            // camera items.
            if(currentCameras.Count == _selectedCameras.Count && !currentCameras.Except(_selectedCameras).Any())
            {
                treeItems.ForEach(i => { i.IsChecked = false; });                
            }
            else
            {
                treeItems.Where(i => i.Data is ICameraAdapter).ForEach(i => { i.IsChecked = currentCameras.Contains(i.Data); });                
            }
        }

        private void treeView_CameraCheckedChanged(object sender, KeyValueDataEventArgs<ICameraAdapter, bool> e)
        {
            if(_selectedCameras == null)
            {
                return;
            }

            // Keeps the collection free of duplicates and ignores removals of cameras it does not
            // hold.
            if (e.Value && !_selectedCameras.Contains(e.Key))
            {
                _selectedCameras.Add(e.Key);
            }
            else if (!e.Value && _selectedCameras.Contains(e.Key))
            {
                _selectedCameras.Remove(e.Key);
            }
        }

        private void treeView_CameraCheckedChanging(object sender, DataEventArgs<(ICameraAdapter camera, bool checkedState, CancelEventArgs)> e)
        {
            // The strategy's result becomes Cancel, so returning true rejects the pending check or
            // uncheck of that camera.
            e.Data.Item3.Cancel = _checkStrategy.ProcessCameraCheckedChanging(e.Data.camera, e.Data.checkedState);
        }

        public override void Show(IWidget owner)
        {
            // Only the remaining view tabs stay selectable in this dialog: ACFA components and
            // programming offer no camera to tick.
            _tabControl.SetTabVisibility(ViewType.AcfaComponent, false);
            _tabControl.SetTabVisibility(ViewType.Programming, false);
            base.Show(owner);
            // The tab visibility is set before showing, and the tree fills asynchronously after
            // Show. Component items are skipped, and InitialSelectedCameras is passed as the
            // starting ticks.
            _treeView.InitTreeAsync(_folder, true, true, skipComponents: true, initialSelectedCameras: InitialSelectedCameras);
        }

        public void BindSelectedCameras(ObservableCollection<ICameraAdapter> selectedCameras)
        {
            _selectedCameras = selectedCameras;
            // The dialog handlers and the tree share this one collection instance, so the caller
            // sees changes without copying.
            _treeView.BindSelectedCameras(selectedCameras);
        }

        protected override void UpdateConstraint()
        {
            base.UpdateConstraint();

            ContentPanelLayout.SetConstraint(Edge.Top, _treeContainer, 0, Edge.Top, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Left, _treeContainer, 0, Edge.Left, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Right, _treeContainer, 0, Edge.Right, ContentPanel);

            // Inside the container, the tree fills the width from the top and ends at the tab
            // control's top edge, which is pinned to the container bottom.
            _treeContainerLayout.SetConstraint(Edge.Top, _treeView, 0, Edge.Top, _treeContainer);
            _treeContainerLayout.SetConstraint(Edge.Left, _treeView, 0, Edge.Left, _treeContainer);
            _treeContainerLayout.SetConstraint(Edge.Right, _treeView, 0, Edge.Right, _treeContainer);

            _treeContainerLayout.SetConstraint(Edge.Bottom, _treeView, 0, Edge.Top, _tabControl);
            _treeContainerLayout.SetConstraint(Edge.Left, _tabControl, 0, Edge.Left, _treeContainer);
            _treeContainerLayout.SetConstraint(Edge.Right, _tabControl, 0, Edge.Right, _treeContainer);
            _treeContainerLayout.SetConstraint(Edge.Bottom, _tabControl, 0, Edge.Bottom, _treeContainer);

            if (CanSelectAllCamerasFromLayout)
            {
                // With the select-all option, the container ends 10 px above the button, which is
                // centered at the panel bottom; otherwise the container runs to the panel bottom.
                ContentPanelLayout.SetConstraint(Edge.Bottom, _treeContainer, -10, Edge.Top, _selectAllButton);
                ContentPanelLayout.SetConstraint(Edge.Bottom, _selectAllButton, 0, Edge.Bottom, ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.HorizontalCenter, _selectAllButton, 0, Edge.HorizontalCenter, ContentPanel);
            }
            else
            {
                ContentPanelLayout.SetConstraint(Edge.Bottom, _treeContainer, 0, Edge.Bottom, ContentPanel);
            }
        }

        private void tabControl_ViewSelected(object sender, DataEventArgs<ViewType> e)
        {
            _treeView.ViewType = e.Data;
        }
    }
}
