using System;
using System.Drawing;
using System.Collections.Generic;

using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Calendar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AreaZoomView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SoundLevel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TimeBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.PTZ;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.AnimatedButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;

using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;

using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.ArchiveQueries;

// Для видов в пользовательском интерфейсе используется паттерн MVP.
// Реализацией графического объекта является базовый вид.
// Базовый вид делегирует действия пользователя презентеру.
// По этой причине презентер должен знать базовый вид.
// Использование пассивной версии паттерна MVP делает виденные связи двухсторонними.
// Чтобы не "делать стену" между базовым видом и соответствующим ему презентером
// необходимо предоставить дополнительную информацию о видимых элементах.
// Если обращаться напрямую, то нужно делать преобразование типов к конкретной реализации.
// Таким образом видимая дополнительная информация будет образом вида, т.е. 
// возвращаемый тип будет интерфейсом реализации графического объекта.

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Passive MVP view of the channel overlay: the presenter reaches the on-screen controls
    /// through these interface-typed members instead of casting to the concrete view.
    /// </summary>
    public interface IVideoChannelElementsView : IWidget
    {
        /// <summary>
        /// Each timestamp maps to an int array of heat values for that moment.
        /// </summary>
        void SetCurrentHeatMap(Dictionary<DateTime, int[]> heatMap);
        /// <summary>
        /// Recomputes the heat map for the part of the frame visible under digital zoom, given the
        /// zoomed window position and the full zoomed video size.
        /// </summary>
        void UpdateHeatMapForDigitalZoom(Point zoomedWindowPosition, Size zoomedVideoSize);
        /// <summary>
        /// Undoes UpdateHeatMapForDigitalZoom and returns to the unzoomed frame.
        /// </summary>
        void ResetHeatMapDigitalZoom();

        VideoFrameButtonDockStyle ButtonDockStyle { get; }

        event EventHandler ClearCameraRequested;
        event EventHandler FavoriteButtonClicked;
        event EventHandler ControlSkinAppliedCompleted;
        /// <summary>
        /// Raised when the view asks the presenter to switch the channel to the Rollback state.
        /// </summary>
        event EventHandler SwitchToRollbackStateRequest;

        ISimpleButton ClearCameraButton { get; }
        ISimpleButton BookmarkButton { get; }
        ISoundLevel SoundLevel { get; }
        ISoundLevel AudioSourceLevel { get; }
        ISimpleButton ZoomInButton { get; }
        ISimpleButton ZoomOutButton { get; }
        ISimpleButton ImmersionButton { get; }
        IDigitalAreaZoomView AreaZoomView { get; }
        IAlertButton AlertButton { get; }
        IAlertPreview AlertPreview { get; }
        IEquipmentView EquipmentView { get; }
        ISimpleButton CameraButton { get; }
        ITimeBox TimeBox { get; }
        IServerTime ServerTime { get; }
        ITimePicker TimePicker { get; }
        ISimpleButton PerimeterNavigation { get; }
        IToggleButton VideoFramePtzControlsSwitcher { get; }
        bool IsShowZoomedAreaEnabled { get; set; }
        IVideoFramePTZPosition VideoFramePtzPosition { get; }
        IToggleButton FavoriteButton { get; }
        IToggleButton FastSearchButton { get; }
        ISimpleButton FastSearchMaskButton { get; }

        /// <summary>
        /// Export controls: start and cancel are plain buttons; area, mask and visibility are
        /// toggles that keep their state.
        /// </summary>
        ISimpleButton ExportStart { get; }
        IToggleButton ExportArea { get; }
        IToggleButton ExportMask { get; }
        IToggleButton ExportVisibly { get; }
        ISimpleButton ExportCancel { get; }

        IStreamQuality StreamQuality { get; }
        IExportPrimitiveEditor ExportAreaEditor { get; }
        IDigitalOnScreenZoom DigitalZoom { get; }
        /// <summary>
        /// Settable, so a new style can be swapped in at runtime.
        /// </summary>
        IVideoChannelElementsStyle Style { get; set; }

        IArchiveQueryView QueryView { get; }

        /// <summary>
        /// One top panel background per channel state, matching the StatusBorder values other than
        /// None.
        /// </summary>
        IImageBox TopPanelPlayBackground { get; }
        IImageBox TopPanelArmBackground { get; }
        IImageBox TopPanelDisarmBackground { get; }
        IImageBox TopPanelAlertBackground { get; }
        IImageBox TopPanelFreezeBackground { get; }

        void AddEquipmentMonitoringContainer(IGraphicControl equipmentMonitoringContainer);
        void ClearCommentContainer();

        /// <summary>
        /// Applies the text colour that Style defines for the given status.
        /// </summary>
        void SetButtonsTextColor(StatusBorder status);
        /// <summary>
        /// Hosts the bookmark primitive editor on top of the video; ClearCommentContainer removes
        /// it.
        /// </summary>
        void AddCommentContainer(IBookmarkPrimitiveEditor commentContainer);

        /// <summary>
        /// Hosts the comment primitive editor (the older generation of the bookmark editor) in the
        /// same place.
        /// </summary>
        void AddCommentContainer(Comment.Primitive.ICommentPrimitiveEditor commentContainer);

        /// <summary>
        /// Write-only: the presenter hands the editor in, and the view never exposes it back.
        /// </summary>
        IPrimitiveView PrimitiveEditor { set; }
        /// <summary>
        /// Attach and Detach are meant to be called as a pair around showing the equipment view.
        /// </summary>
        void AttachEquipmentView();
        void DetachEquipmentView();
        void ActivateTransparencyFrame(bool activate);
        void UpdateZoomedWindowBounds();
        void UpdateAlertPreviewSize();
        /// <summary>
        /// The alert button is drawn differently when the rollback control is visible.
        /// </summary>
        void UpdateAlertButtonAppearance(bool isRollbackVisible);
        void ShowTimePicker();
        void HideTimePicker();
        void UpdateNorthEastCornerConstraints();
    }
}
