/*
 * Holds the data for one list entry. Equality and hash code use only Text and Data, so two
 * descriptions with the same text and payload are equal whatever their icon, colors or check
 * state.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls;

public class ItemDescription : IItem
{
    public object Data { get; set; }
    public string Text { get; set; }
    public string TooltipTitle { get; set; }

    public event EventHandler ItemChanged;

    public IItemCollection Items { get; protected set; }

    public IBitmapWrapper Icon { get; set; }
    public Color? IconColor { get; set; }
    public Color? TextColor { get; set; }
    public bool Checkable { get; set; }
    public bool Checked { get; set; }
    /// <summary>
    /// Always reads false, and writes are ignored.
    /// </summary>
    public bool IsHiddenByFilter { get => false; set { } }
    public bool IsSelectable { get; set; } = true;
    public bool IsVisible { get; set; } = true;

    public ItemDescription(string text = null, object data = null, string tooltipTitle = "")
    {
        IsSelectable = true;
        Text = text;
        Data = data;
        TooltipTitle = tooltipTitle;
    }

    public bool Equals(IItem other) => Equals(this, other);

    /// <summary>
    /// Two nulls are equal and a single null is not. Otherwise Text and Data are compared with
    /// object.Equals, so any IItem pair compares the same way; ("A", 1) equals ("A", 1).
    /// </summary>
    public static bool Equals(IItem i1, IItem i2)
    {
        if (i1 == null && i2 == null)
        {
            return true;
        }

        if (i1 == null || i2 == null)
        {
            return false;
        }

        return object.Equals(i1.Text, i2.Text)
           && object.Equals(i1.Data, i2.Data);
    }

    public override bool Equals(object obj) => obj is IItem other && Equals(this, other);

    /// <summary>
    /// Hashes the same two fields that Equals compares, so equal items get equal hashes.
    /// </summary>
    public override int GetHashCode() => HashCodeUtility.GetHashForObjects(Text, Data);
}
