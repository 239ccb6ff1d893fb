/*
 * Describes one column of a list view: its position, header, width limits, resizing and sorting
 * options, tooltip, visibility and an untyped payload. Only Index and DefaultSortDirection are
 * fixed at construction; every other value can be changed later.
 */
using System;
using DynamicData.Binding;

namespace DRAREREX.Framework.UI.GraphicControls.BookmarkList.Views;

public class ColumnDefinition
{
    public ColumnDefinition(int index, object header, float width, int minimumWidth, bool userCanResize = true, string tooltipTitle = null, bool sortingEnabled = true, SortDirection defaultSortDirection = SortDirection.Descending, object data = null)
    {
        Index = index;
        Header = header;
        Data = data;
        Width = width;
        MinimumWidth = minimumWidth;
        SortingEnabled = sortingEnabled;
        DefaultSortDirection = defaultSortDirection;
        // With no tooltip given, a string header doubles as the title: header "Name" gives "Name",
        // while a non-string header leaves it null.
        TooltipTitle = tooltipTitle ?? header as string;
        UserCanResize = userCanResize;
    }

    /// <summary>
    /// New columns start visible; the constructor never sets this.
    /// </summary>
    public bool IsVisible { get; set; } = true;

    public int Index { get; }
    public object Header { get; set; }
    public bool UserCanResize { get; set; }
    public string TooltipTitle { get; set; }
    public SortDirection DefaultSortDirection { get; }
    public float Width { get; set; }
    public int MinimumWidth { get; set; }
    public bool SortingEnabled { get; set; }

    public object Data { get; set; }
}
