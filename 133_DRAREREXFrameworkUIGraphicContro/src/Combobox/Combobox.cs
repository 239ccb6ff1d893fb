using System.Collections.Generic;
using System.Drawing;

using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DropDownButton;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox;
using ChainedMouseEventArgs = DRAREREX.Framework.Utility.ChainedMouseEventArgs;

namespace DRAREREX.Framework.UI.GraphicControls.Combobox
{
    public class Combobox : Widget.Widget, ICombobox
    {
        public const string DROP_DOWN_BUTTON_SKIN_ID = "{FA738E83-F291-47D5-91A9-2A17DC3D7836}";
        public const string COMBOBOX_MENU_SKIN_ID = "{B5D80562-24B6-4D54-BA96-41F6B4CE8A3A}";
        public const string COMBOBOX_MENU_WITH_LIMIT_SKIN_ID = "{BCD1A6CF-DD99-495F-9A2C-6532EB0FFCA7}";

        private const int MAXIMUM_MENU_HEIGHT = 400;

        private readonly TextBox _textBox;
        private readonly IComboboxMenu _comboboxMenu;

        /// <summary>
        /// Gets or sets whether items in combobox is removable.
        /// </summary>
        public bool IsItemRemovable
        {
            get { return _comboboxMenu.IsItemRemovable; }
            set { _comboboxMenu.IsItemRemovable = value; }
        }

        /// <summary>
        /// Occurs when combobox item was selected.
        /// </summary>
        public event DataEventHandler<object> ItemSelected;

        /// <summary>
        /// Occurs when the <see cref="Text"/> property value changes.
        /// </summary>
        public event global::System.EventHandler TextChanged
        {
            add { _textBox.TextChanged += value; }
            remove { _textBox.TextChanged -= value; }
        }

        /// <summary>
        /// Gets or sets whether input text in textbox is reading only.
        /// </summary>
        public bool IsTextReadonly
        {
            get { return _textBox.ReadOnly; }
            set { _textBox.ReadOnly = value; }
        }

        /// <summary>
        /// Creates combo box
        /// </summary>
        /// <param name="renderer">Renderer of widget</param>
        /// <param name="controlsFactory">Controls factory for creating internal controls</param>
        /// <param name="isMenuWithLimit">Has a limit in combobox menu</param>
        public Combobox(IGraphicControlRenderer renderer, IGraphicControlsFactory controlsFactory, bool isMenuWithLimit = false)
            : base(renderer, controlsFactory.LayerFactory)
        {
            // Width 0 is a placeholder; the spring constraints below stretch the text box between
            // the left edge and the drop-down button.
            _textBox = new TextBox(true, true) { Size = new Size(0, 24) };
            Controls.Add(_textBox);
            SizeChanged += sizeChanged;
            var dropDownButton = controlsFactory.CreateSimpleButton(DROP_DOWN_BUTTON_SKIN_ID);
            Controls.Add(dropDownButton);

            // Both menu kinds get a visibility strategy bound to this combobox and its text box.
            // Only the skin id and factory method differ.
            _comboboxMenu = isMenuWithLimit ? controlsFactory.CreateComboboxMenuWithLimit(COMBOBOX_MENU_WITH_LIMIT_SKIN_ID, new ComboboxMenuComboboxVisibilityStrategy(_textBox, this))
                : controlsFactory.CreateComboboxMenu(COMBOBOX_MENU_SKIN_ID, new ComboboxMenuComboboxVisibilityStrategy(_textBox, this));
            _comboboxMenu.ItemSelected += comboboxMenu_ItemSelected;
            _comboboxMenu.DropDownControlMouseClick += comboboxMenu_DropDownControlMouseClick;
            _comboboxMenu.RelatedControl = _textBox;
            _comboboxMenu.DropDownControl = dropDownButton;
            _comboboxMenu.DropDirection = MenuDropDirection.DownSide;
            (_comboboxMenu as IGraphicControl).IsVisible = false;

            var layout = new SpringLayout();
            Layout = layout;
            layout.SetConstraint(Contracts.LayoutManager.Edge.Top, _textBox, 0, Contracts.LayoutManager.Edge.Top, this);
            layout.SetConstraint(Contracts.LayoutManager.Edge.Left, _textBox, 0, Contracts.LayoutManager.Edge.Left, this);
            // The text box ends 2 pixels from the drop-down button's left edge.
            layout.SetConstraint(Contracts.LayoutManager.Edge.Right, _textBox, 2, Contracts.LayoutManager.Edge.Left, dropDownButton);
            layout.SetConstraint(Contracts.LayoutManager.Edge.Bottom, _textBox, 0, Contracts.LayoutManager.Edge.Bottom, this);
            // The button is vertically centred and pinned to the right edge, so the text box takes
            // all remaining width.
            layout.SetConstraint(Contracts.LayoutManager.Edge.VerticalCenter, dropDownButton, 0, Contracts.LayoutManager.Edge.VerticalCenter, this);
            layout.SetConstraint(Contracts.LayoutManager.Edge.Right, dropDownButton, 0, Contracts.LayoutManager.Edge.Right, this);
        }

        /// <summary>
        /// Occurs when combobox item was chosen for removal.
        /// </summary>
        public event DataEventHandler<object> RemoveRequested
        {
            // Remove requests come straight from the menu. This combobox does not remove items
            // itself.
            add { _comboboxMenu.RemoveRequested += value; }
            remove { _comboboxMenu.RemoveRequested -= value; }
        }

        /// <summary>
        /// Gets or sets text of combobox.
        /// </summary>
        public string Text
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value; }
        }

        /// <summary>
        /// Updates items of combobox menu and hides if no items provided.
        /// </summary>
        /// <param name="items">List of items for combobox.</param>
        public void UpdateComboboxItems(IDictionary<object, string> items)
        {
            // Items must not be null. An empty dictionary also closes an open menu.
            _comboboxMenu.UpdateItems(items);
            if (((IGraphicControl)_comboboxMenu).IsVisible && items.Count == 0)
                ((IGraphicControl)_comboboxMenu).IsVisible = false;
        }

        /// <summary>
        /// Changes text position without showing menu
        /// </summary>
        /// <param name="newText"> New text that should be displayed </param>
        public void InitializeText(string newText)
        {
            // Drop-down is disabled only while the text is assigned, then the previous setting is
            // restored, so the menu does not open on this change.
            var isEnabled = _comboboxMenu.IsDropDownAllowed;
            _comboboxMenu.IsDropDownAllowed = false;
            Text = newText;
            _comboboxMenu.IsDropDownAllowed = isEnabled;
        }

        /// <summary>
        /// Releases the resources used by the <see cref="Combobox"/>.
        /// </summary>
        public override void Dispose()
        {
            // Handlers are detached before the menu is disposed, and the menu before the base.
            _comboboxMenu.ItemSelected -= comboboxMenu_ItemSelected;
            _comboboxMenu.DropDownControlMouseClick -= comboboxMenu_DropDownControlMouseClick;
            _comboboxMenu.Dispose();
            base.Dispose();
        }

        private void comboboxMenu_DropDownControlMouseClick(object sender, global::System.EventArgs e)
        {
            // Clicking the drop-down control moves focus to the text box.
            _textBox.RequestFocus();
        }

        private void comboboxMenu_ItemSelected(object sender, DataEventArgs<IComboboxItem> e)
        {
            // Text is set before ItemSelected is raised, so TextChanged handlers run first and
            // ItemSelected handlers see the new text.
            Text = e.Data.Text;
            // Handlers receive the item's Tag, not its display text.
            onItemSelected(e.Data.Tag);
        }

        private void sizeChanged(object sender, global::System.EventArgs e)
        { 
            // The menu may be one pixel narrower than the combobox and at most 400 high. For
            // example, width 200 gives a 199 x 400 limit.
            _comboboxMenu.MaximumMenuSize = new Size(Width - 1, MAXIMUM_MENU_HEIGHT);
        }

        private void onItemSelected(object item)
        {
            CallHelper.Call(ItemSelected, this, item);
        }
    }
}
