/*
 * Builds one row of a layout sharing list: a check box marking the layout as shared, an allow-edit
 * check box and a read-only time zone combo box. Toggling the share box enables or disables the
 * other two controls. A change to any of the three controls raises Changed on this widget. The
 * constructor creates the controls first and only then fills the time zone list.
 */
using Norvivio.Bl.Tz;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Padding = System.Windows.Forms.Padding;

namespace DRAREREX.Framework.UI.GraphicControls.LayoutSelector;

using Button = UniversalControls.Button;

public class LayoutSharingItem : UniversalWidget
{
    /// <summary>
    /// Fixed height given to both check boxes and the combo box.
    /// </summary>
    public const int ITEM_HEIGHT = 40;
    private const int _xPadding = 8;

    private Button _allowEditButton;
    private ComboBox _timeZoneBox;

    private Button _checkButton;

    public bool IsSharedChecked { get => _checkButton.IsChecked; set => _checkButton.IsChecked = value; }
    public bool IsAllowEditChecked { get => _allowEditButton.IsChecked; set => _allowEditButton.IsChecked = value; }
    public Norvivio.Bl.Tz.TimeZone SelectedTZ 
    {
        get => _timeZoneBox.SelectedData as Norvivio.Bl.Tz.TimeZone;
        set
        {
            // Only acts when the list has items: null selects the empty entry, otherwise the entry
            // whose text equals the zone's name. First throws InvalidOperationException when no
            // entry matches.
            if (_timeZoneBox.Items.Count > 0)
                _timeZoneBox.Selected = _timeZoneBox.Items.AllItems().First(i => i.Text == (value?.Name ?? string.Empty));
        }
    }

    public LayoutSharingItem(Norvivio.Bl.Tz.TimeZone[] tzs)
    {
        // The controls must exist before the list below is filled.
        initializeControls();

        // With no zones the box gets no items, so later SelectedTZ assignments do nothing.
        if (tzs.Length == 0)
            return;

        // The empty entry (no time zone) comes first, then one entry per zone, shown by its name
        // as SelectedTZ looks it up.
        _timeZoneBox.CreateItems(new IItem[] { new ItemDescription(string.Empty, null) }.Concat(tzs.Select(tz => new ItemDescription(tz.Name, tz))));
        _timeZoneBox.Selected = _timeZoneBox.Items.GetNextItem(null);
    }

    public string Text { get => _checkButton.Text; set => _checkButton.Text = value; }
    public object Data { get; set; }
    public event EventHandler Changed;

    private void initializeControls()
    {
        BackgroundImage = new WidgetResourceMultiStateImage("Menu.MenuItem3", new[] { "normal" });

        _checkButton = new CheckBox("Button.CheckBox", null, false);
        _checkButton.Padding = new Padding(_xPadding, 0, _xPadding, 0);
        _checkButton.SetTextStyle(new Padding(_xPadding, 0, 0, 0));
        _checkButton.FixedSize = new Size(0, ITEM_HEIGHT);

        // Sharing gates the other controls: unchecking disables allow-edit and the time zone box,
        // checking enables both, then Changed is raised.
        _checkButton.CheckedChanged += (s, e) => 
        {
            _timeZoneBox.IsEnabled = _allowEditButton.IsEnabled = _checkButton.IsChecked;
            CallHelper.Call(this, Changed);
        };

        _allowEditButton = new CheckBox("Button.CheckBox", null, false);
        _allowEditButton.Padding = new Padding(_xPadding, 0, _xPadding, 0);
        _allowEditButton.SetTextStyle(new Padding(_xPadding, 0, 0, 0));
        _allowEditButton.Text = StringResources.MenuItem_AllowEdit;
        _allowEditButton.FixedSize = new Size(0, ITEM_HEIGHT);
        _allowEditButton.IsEnabled = _checkButton.IsChecked;

        _allowEditButton.CheckedChanged += (s, e) => CallHelper.Call(this, Changed);

        _timeZoneBox = new ComboBox();
        _timeZoneBox.ReadOnly = true;
        _timeZoneBox.NeedSelection = true;
        _timeZoneBox.Padding = new Padding(8, 6, 8, 0);
        _timeZoneBox.FixedSize = new Size(120, ITEM_HEIGHT);
        // This runs before the constructor adds any items, so it reads the count of a freshly
        // created box.
        _timeZoneBox.IsEnabled = _checkButton.IsChecked && _timeZoneBox.Items.Count > 0;
        _timeZoneBox.ItemSelected += (s, e) => CallHelper.Call(this, Changed);
        _timeZoneBox.AutoSize = false;

        var layout = BoxLayout.Horizontal;
        layout.Items.Add(_checkButton);
        layout.Items.Add(_allowEditButton);
        Layout = layout;
    }

    /// <summary>
    /// Returns an empty set, so no child widget is listed to receive style.
    /// </summary>
    protected override IEnumerable<UniversalWidget> StyleReceivingControls => Array.Empty<UniversalWidget>();
}
