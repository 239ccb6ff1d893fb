/*
 * Contract for the bookmark editing dialog, which joins a time range dialog with the bookmark pair
 * of IBookmarkDialog. It exposes retention, privacy, camera, category and area settings for the
 * presenter to read or preset, and toggle buttons for drawing area primitives. Primitive points
 * are exchanged by time: the view raises add, remove, remove-all and select events keyed by
 * DateTime, and the presenter pushes the current point list back through SetPrimitivePoints.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Norvivio.Bl.Bookmarks;

using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark
{
    public interface IBookmarkEditDialog : ITimeRangeDialog, IBookmarkDialog
    {
        bool IsProtect { get; }
        bool IsRetentionIndefinitely { get; }
        int StorageDays { get; }
        int SecondaryDialogWidth { get; }
        bool IsConfidentially { get; }
        bool IsProtectVisible { get; set; }
        bool IsPropertiesReadonly { get; set; }
        bool IsPrivacyMaskVisible { get; set;}
        IToggleButton[] PrimitiveButtons { get; }
        string[] Cameras { get; }
        string[] Categories { get; set; }
        IDomainBookmarkSettings Settings { get; set; }
        Size NotesSize { get; }
        string Notes { get; set;}
        bool IsMultiTimePointSupported { get; set; }
        bool IsMultiCamerasSupported { get; set; }
        EAreaType AreaType { get; set; }
        string AreaName { get; set; }

        void SetFocusOnText();

        event EventHandler PreviewChanged;
        event EventHandler AddTimePointRequested;
        event DataEventHandler<DateTime> RemovePrimitivePointRequested;
        event EventHandler RemoveAllPrimitivePointsRequested;
        event DataEventHandler<DateTime> PrimitivePointSelected;
        /// <summary>
        /// Carries the area type and primitive kind paired with the pressed button.
        /// </summary>
        event DataEventHandler<(EAreaType, Geometry.Types.EPrimitiveType)> PrimitiveButtonClick;

        void SetPrimitivePoints(IEnumerable<DateTime> points);
    }
}
