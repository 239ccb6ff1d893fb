/*
 * Shows an animated loading message in a disabled list box until SetNewData binds key/value pairs
 * behind a placeholder entry. It then preselects the entry whose key equals DefaultItemKey and
 * lets the text box filter the list. The timer, started in the constructor and stopped by
 * SetNewData, drives the animation, and _items keeps the unfiltered list that filtering rebinds
 * from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls.LazyLoadListBoxView
{
    public partial class LazyLoadListBoxView : UserControl
    {
        private const int MAX_POINT_COUNT = 5;

        private List<KeyValuePair<string, string>> _items;
        /// <summary>
        /// Incremented before each display, so the dot count cycles 2, 3, 4, 5, 1, 2, and the first
        /// message shows two dots.
        /// </summary>
        private int _pointCount = 1;
        
        public object SelectedItem { get { return _itemsListBox.SelectedItem;} }
        public string DefaultItemKey { get; set; }

        public LazyLoadListBoxView()
        {
            _items = new List<KeyValuePair<string, string>>();
            InitializeComponent();
            _itemsListBox.Enabled = false;
            _filterTextBox.Enabled = false;
            setLoadingStatus();
            _pointerTimer.Start();
        }

        public void SetNewData(IEnumerable<KeyValuePair<string, string>> data)
        {
            _pointerTimer.Stop();
            // Unbinding first lets Items.Clear remove the loading text, since Items can't be
            // modified while a data source is set.
            _itemsListBox.DataSource = null;
            _itemsListBox.Items.Clear();
            _items = data.ToList();
            // The placeholder at index 0 has an empty key, so an empty DefaultItemKey selects it.
            _items.Insert(0, new KeyValuePair<string, string>(string.Empty,
                StringResources.HostableTypeDescriptor_AlternativeCameraView_NotSelected));

            _itemsListBox.DataSource = _items;
            _itemsListBox.DisplayMember = "Value";
            _itemsListBox.ValueMember = "Key";
            _itemsListBox.Enabled = true;
            _filterTextBox.Enabled = true;
            updateSelection();
            _itemsListBox.SizeChanged += itemsListBoxOnSizeChanged;
        }

        private void itemsListBoxOnSizeChanged(object sender, EventArgs eventArgs)
        {
        }

        private void updateSelection()
        {
            var list = _itemsListBox.DataSource as IEnumerable<KeyValuePair<string, string>>;
            if (list == null)
                return;

            var selectedItem = list.FirstOrDefault(kvp => kvp.Key == DefaultItemKey);
            // FirstOrDefault yields a pair with a null Key when nothing matches, which leaves the
            // current selection unchanged.
            if (selectedItem.Key != null)
                _itemsListBox.SelectedItem = selectedItem;
        }

        private void setLoadingStatus()
        {
            _pointCount++;
            if (_pointCount > MAX_POINT_COUNT)
                _pointCount = 1;

            _itemsListBox.Items.Clear();
            _itemsListBox.Items.Add(
                StringResources.AlternativeCameraView_LoadingFormat(new string('.', _pointCount)));
        }

        private void pointerTimer_Tick(object sender, EventArgs e)
        {
            setLoadingStatus();
        }

        private void filterTextBox_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(_filterTextBox.Text))
            {
                _itemsListBox.DataSource = _items;
                return;
            }

            // Matching is case-sensitive on the display text, and the result is a new list, so
            // _items stays whole. The placeholder drops out unless its text matches.
            _itemsListBox.DataSource =
                _items.Where(kvp => kvp.Value.Contains(_filterTextBox.Text))
                    .ToList();
        }        
    }
}
