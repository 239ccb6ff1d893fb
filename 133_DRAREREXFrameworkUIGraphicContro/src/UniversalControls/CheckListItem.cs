/*
 * Keeps a list item's selection in step with a check box drawn at its left edge. Clicking the
 * item's button or the box changes IsSelected, and the setter pushes the value back to the box and
 * raises the checked-changed notification. InitLayout must run before ValidateLayout, because only
 * InitLayout creates the box.
 */
using System;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility.Geometry;
using static DRAREREX.Framework.UI.GraphicControls.UniversalControls.Styles;
using CheckBox = DRAREREX.Framework.UI.GraphicControls.UniversalControls.CheckBox;
using Padding = System.Windows.Forms.Padding;
using Size = System.Drawing.Size;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls;

public class CheckListItem : ListItem
{
    private CheckBox _checkBox;

    public CheckListItem(bool highlightCheckItem = true) : base(false) => HighlightCheckItem = highlightCheckItem;

    public bool HighlightCheckItem { get; }

    public override bool IsSelected
    {
        get => base.IsSelected;
        set {
            // The equality guard stops the loop with the box's CheckedChanged handler: setting the
            // box assigns the same value back here, which then does nothing.
            if (IsSelected != value)
            {
                base.IsSelected = value;

                // _checkBox stays null until InitLayout runs, so selection can change before
                // layout without touching a box.
                if (_checkBox != null && _checkBox.IsChecked != value)
                {
                    _checkBox.IsChecked = value;
                }

                CallCheckedChanged(this, new EventArgs());
            }
        }
    }

    public override void InitLayout(IItem itemDescription)
    {
        createCheckBox();
        base.InitLayout(itemDescription);
        Controls.Add(_checkBox);
    }

    public override void ValidateLayout()
    {
        base.ValidateLayout();
        // The box keeps its minimum size and is placed at the left of the client area, with 2
        // pixels of padding on each side.
        _checkBox.BoundsF = LayoutUtils.GetBounds(ClientRectangleF, _checkBox.MinimumSize, Alignment.LEFT, new Padding(2, 2, 2, 2));
    }

    protected override void CreateItemButton()
    {
        // Highlighted items share the ordinary item button style; the others get a dedicated
        // check-item style.
        string style = HighlightCheckItem ? "Button.Item" : "Button.CheckItem";
        ItemButton = new Button(style, true, true, false, HighlightCheckItem);
        ItemButton.FixedSize = new Size(0, 26);
        ItemButton.HoveredChanged += (o, e) => OnHoveredChanged();
        ItemButton.SetTextStyle(new TextStyle(Fonts.LABEL_TEXT, Alignment.LEFT, null));
        // The 20-pixel left padding leaves room at the left for the check box.
        ItemButton.Padding = new Padding(20, 0, 0, 0);
        ItemButton.Click += (o, e) => IsSelected = !IsSelected;
    }

    private void createCheckBox()
    {
        // A second InitLayout call reuses the same box rather than building another.
        if (_checkBox == null)
        {
            _checkBox = new CheckBox("Button.CheckBox");
            _checkBox.SetBackgroundImage("Button.CheckBox");
            _checkBox.IsChecked = IsChecked;
            _checkBox.CheckedChanged += (o, e) => IsSelected = _checkBox.IsChecked;
        }
    }
}
