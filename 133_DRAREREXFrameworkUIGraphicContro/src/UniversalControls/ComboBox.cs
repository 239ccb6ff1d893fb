using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.UniversalControls;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    /// <summary>
    /// Tells whether two items' data are the same, where reference equality is too strict.
    /// </summary>
    public delegate bool ItemsComparerDelegate(object x, object y);

    /// <summary>
    /// A text box showing the selected item, with a drop-down PopupMenu whose ItemListView holds the items.
    /// </summary>
    public class ComboBox : BaseCombo, IComboBox
    {
        private readonly ItemsComparerDelegate _comparer;
        private readonly TextBox _textBox;

        public ComboBox(ItemsComparerDelegate comparer = null, string textBoxImageKey = null, string dropDownButtonImageKey = null, string popupImageKey = null)
            : this(new TextBox(), comparer, textBoxImageKey, dropDownButtonImageKey, popupImageKey)
        {
        }

        private ComboBox(TextBox textBox, ItemsComparerDelegate comparer, string textBoxImageKey, string dropDownButtonImageKey, string popupImageKey)
            : base(textBox, dropDownButtonImageKey)
        {
            _comparer = comparer;
            _textBox = textBox;
            _textBox.ReadOnly = true;
            if (textBoxImageKey != null)
                TextBox.SetImage(_textBox, textBoxImageKey, false);

            PopupMenu popupMenu = CreatePopupMenu();
            if (popupImageKey != null)
                popupMenu.BackgroundImage = new Images.WidgetResourceImage(popupImageKey);
            Popup = popupMenu;
            popupMenu.SearchTextChanged += popupMenu_SearchTextChanged;

            Items.SelectionChanged += items_SelectionChanged;
            Items.ItemClick += items_ItemClick;
        }

        /// <summary>
        /// The list of the popup made by CreatePopupMenu.
        /// </summary>
        public ItemListView Items => ((PopupMenu)Popup).Items;

        IItemCollection IComboBox.Items => Items;

        public IItem Selected
        {
            get { return Items.Selected; }
            set { Items.Selected = value; }
        }

        public object SelectedData
        {
            get { return Items.SelectedData; }
            set
            {
                if (_comparer == null)
                    Items.SelectedData = value;
                else
                    Items.Selected = Items.AllItems().FirstOrDefault(item => _comparer(item.Data, value));
            }
        }

        /// <summary>
        /// When set, CreateItems selects the first selectable item if nothing is selected.
        /// </summary>
        public bool NeedSelection { get; set; }

        /// <summary>
        /// When set, the popup shows its search box and the text typed there filters the items.
        /// </summary>
        public bool NeedFilter
        {
            get { return _needFilter; }
            set
            {
                _needFilter = value;
                ((PopupMenu)Popup).ShowSearchPanel = value;
            }
        }

        private bool _needFilter;

        public event EventHandler TextChanged
        {
            add { _textBox.TextChanged += value; }
            remove { _textBox.TextChanged -= value; }
        }

        public void SetFontParams(DRAREREX.Framework.UI.Utility.FontParams fontParams, TextFormatFlags formatFlags = TextFormatFlags.Default)
        {
            _textBox.SetFontParams(fontParams, formatFlags);
        }

        /// <summary>
        /// Hides the items whose text does not contain text (case ignored), keeping the parents of those shown;
        /// an empty text shows all.
        /// </summary>
        public void ApplyFilter(string text)
        {
            Items.ApplyFilter(string.IsNullOrEmpty(text) ? null : item => item.Text?.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        public string Text
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value; }
        }

        /// <summary>
        /// Shown in the box while it is empty.
        /// </summary>
        public string WatermarkText
        {
            get { return _textBox.PlaceholderText; }
            set { _textBox.PlaceholderText = value; }
        }

        public IEnumerable<object> MultipleSelectedData
        {
            get { return Items.MultipleSelectedData; }
            set { Items.MultipleSelectedData = value; }
        }

        /// <summary>
        /// True inside Update, while the list holds back its changes.
        /// </summary>
        public bool IsUpdating => Items.IsUpdating;

        public void CreateItems(params IItem[] source)
        {
            CreateItems((IEnumerable<IItem>)source);
        }

        public void CreateItems(IEnumerable<IItem> source)
        {
            Update(() =>
            {
                Items.CreateItems(source);
                if (NeedSelection && Selected == null)
                    Selected = Items.GetNextSelectableItem();
            });
        }

        /// <summary>
        /// Finds the first item, at any level, whose Text (byText) or Data equals value.
        /// </summary>
        public IItem Find(object value, bool byText)
        {
            return Items.AllItems().FirstOrDefault(item => byText ? Equals(item.Text, value) : Equals(item.Data, value));
        }

        /// <summary>
        /// Runs action with the list's updates held back, then refreshes the text.
        /// </summary>
        public void Update(Action action)
        {
            Items.BeginUpdate();
            try
            {
                action();
            }
            finally
            {
                Items.EndUpdate();
            }

            UpdateSelectedItemsText(selectedItems());
        }

        protected virtual PopupMenu CreatePopupMenu()
        {
            return new PopupMenu(new ItemListView { AutoSize = true }) { AutoSize = true };
        }

        protected virtual void UpdateSelectedItemsText(IEnumerable<IItem> selectedItems)
        {
            IItem[] items = selectedItems?.ToArray() ?? Array.Empty<IItem>();
            Text = items.Length > 1 ?
                string.Join(", ", items.Select(item => item.Text)) :
                FormatSelectedItemText(items.FirstOrDefault() ?? Selected);
        }

        protected virtual string FormatSelectedItemText(IItem item)
        {
            return item?.Text ?? string.Empty;
        }

        /// <summary>
        /// Up and Down move the selection; Enter and Escape close the list, F4 toggles it.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (!e.Handled && !ReadOnly)
            {
                switch (e.KeyCode)
                {
                    case Keys.Down:
                        Selected = Items.GetNextSelectableItem(Selected) ?? Selected;
                        e.Handled = true;
                        break;
                    case Keys.Up:
                        Selected = Items.GetPrevSelectableItem(Selected) ?? Selected;
                        e.Handled = true;
                        break;
                    case Keys.Enter:
                    case Keys.Escape:
                        e.Handled = IsDroppedDown;
                        HidePopup();
                        break;
                    case Keys.F4:
                        if (IsDroppedDown)
                            HidePopup();
                        else
                            ShowDropDown();
                        e.Handled = true;
                        break;
                }
            }

            base.OnKeyDown(e);
        }

        private IEnumerable<IItem> selectedItems()
        {
            return Items.AllItems().OfType<ListItem>().Where(item => item.IsSelected);
        }

        private void popupMenu_SearchTextChanged(object sender, EventArgs e)
        {
            if (NeedFilter)
                ApplyFilter(((PopupMenu)Popup).SearchText);
        }

        private void items_SelectionChanged(object sender, EventArgs e)
        {
            if (Items.IsUpdating)
                return;

            UpdateSelectedItemsText(selectedItems());
            OnItemSelected();
        }

        private void items_ItemClick(object sender, EventArgs e)
        {
            if (!Items.MultiSelect)
                HidePopup();
        }
    }
}
