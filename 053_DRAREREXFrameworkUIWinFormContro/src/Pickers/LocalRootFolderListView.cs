/*
 * Drop-down list of free root folders. A virtual list is bound to the data source's read-only
 * collection and gets a new RootFolderView editor for each row it creates. A subscription to the
 * source's count switches between the list and a label that shows either a loading text or a
 * no-volumes text. Choosing a row passes that row's Folder to SetSelectedValue, which validates it
 * and closes. The list is at most MaximumDisplayItems rows tall, and this control's height follows
 * the list.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.Pickers;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.WinFormControls.ListView;
using DRAREREX.Framework.UI.WinFormControls.Pickers;
using DRAREREX.Framework.Utility;
using ControlExtensions = DRAREREX.Framework.UI.Utility.ControlExtensions;
using StringResources = DRAREREX.Framework.UI.LocalizableResources.StringResources;
using Label = System.Windows.Forms.Label;

namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
    public class LocalRootFolderListView : BaseDropDownPickerView
    {
        #region Properties

        /// <summary>
        /// The number of rows shown before the list stops growing; rows past this are not shown at
        /// full height.
        /// </summary>
        public int MaximumDisplayItems { get; set; } = 4;

        #endregion

        #region ctor

        public LocalRootFolderListView()
        {
            // The list stays hidden until a positive count arrives.
            _listView = new VirtualListView();
            _listView.ItemBind += listView_ItemBind;
            _listView.ItemCreating += listView_ItemCreating;
            _listView.ItemRemoved += listView_ItemRemoved;
            _listView.SizeChanged += listView_SizeChanged;
            _listView.Visible = false;
            _listView.SelectedIndexChanged += listView_SelectedIndexChanged;
            _listView.Dock = DockStyle.Top;
            this.Controls.Add(_listView);

            _emptyListLabel = new Label();
            _emptyListLabel.AutoSize = true;
            _emptyListLabel.Font = Styles.Fonts.MENU;
            _emptyListLabel.Margin = new Padding(5);
            _emptyListLabel.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            _emptyListLabel.Visible = false;
            this.Controls.Add(_emptyListLabel);
            
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BackColor = global::System.Drawing.Color.Transparent;

        }

        #endregion

        #region Properties

        /// <summary>
        /// The value must not be null. The collection is bound before subscribing, so a count
        /// pushed by the subscription finds the list already bound.
        /// </summary>
        public IFreeRootFoldersDataSource LocalRootFolders
        {
            set
            {
                _rootFolders = value.RootFolders;
                _listView.DataSource = _rootFolders;
                _countChanged = value.Subscribe(updateView);
            }
        }

        #endregion

        /// <summary>
        /// A negative count shows the loading text, zero shows the no-volumes text, and a positive
        /// count shows the list. Height is min(count, MaximumDisplayItems) times ItemHeight; for
        /// example, 7 folders with the limit 4 and a row height of 30 give 120.
        /// </summary>
        private void updateView(int count)
        {
            if (count > 0)
            {
                _emptyListLabel.Visible = false;
                _listView.Height = Math.Min(count, MaximumDisplayItems)* _listView.ItemHeight;
                _listView.Visible = true;
            }
            else
            {
                _listView.Visible = false;
                _emptyListLabel.Visible = true;
                _emptyListLabel.Text = count < 0 
                    ? StringResources.Global_Loading
                    : StringResources.LocalRootFolderListView_NoAvailableVolumes;
            }
        }

        /// <summary>
        /// Ends the count subscription and detaches the collection from the list before the base
        /// dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _countChanged?.Dispose();
                _listView.DataSource = null;
            }
            base.Dispose(disposing);
        }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            // A height of 0 leaves the height unlimited, so the auto-sized label wraps at the
            // client width instead of widening the control.
            _emptyListLabel.MaximumSize = new global::System.Drawing.Size(ClientSize.Width, 0);
        }

        private void listView_SelectedIndexChanged(object sender, DataEventArgs<int> e)
        {
            // -1 means no row is selected and is ignored.
            if (e.Data != -1)
            {
                // The selected index is used as an index into the same collection the list is
                // bound to.
                SetSelectedValue(_rootFolders[e.Data].Folder);
            }
        }

        private void listView_ItemCreating(object sender, VirtualListViewItemCreatingEventArgs e)
        {
            // Every row gets a fresh RootFolderView that fills the row.
            var view = new DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog.RootFolderView
            {
                Dock = DockStyle.Fill
            };
            e.Content = view;
            
        }

        private void listView_ItemBind(object sender, VirtualListViewItemBindEventArgs e)
        {
            var item = e.Item;
            // Rows whose index falls outside the collection are left unbound.
            if (item.ItemIndex < 0 || item.ItemIndex >= _rootFolders.Count)
            {
                return;
            }
            var editor = item.Content as IBaseObjectEditor;
            if (editor != null)
            {
                // Skin and binding are applied between BeginInit and EndInit.
                editor.BeginInit();
                editor.ApplySkin();
                editor.Bind(_rootFolders[item.ItemIndex]);
                editor.EndInit();
            }
        }

        private void listView_ItemRemoved(object sender, VirtualListViewItemEventArgs e)
        {
            var view = e.Item.Content;
            var editor = view as IBaseObjectEditor;
            if (editor != null)
            {
                // Pairs with the Bind in listView_ItemBind, so each view is released when the list
                // drops its row.
                editor.Unbind();
            }
        }

        private void listView_SizeChanged(object sender, EventArgs e)
        {
            // Keeps this control exactly as tall as the list.
            Height = _listView.Height;
        }

        private readonly VirtualListView _listView;
        private readonly Label _emptyListLabel;
        private IDisposable _countChanged;
        private ReadOnlyObservableCollection<IRootFolder> _rootFolders;
    }
}
