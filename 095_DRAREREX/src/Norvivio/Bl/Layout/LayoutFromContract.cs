using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.Utility;
using ContractAlertPanelViewConfiguration = DRAREREX.BusinessLayer.Contracts.AlertPanelViewConfiguration;
using ContractMapArrangement = DRAREREX.BusinessLayer.Contracts.Map.MapArrangement;
using ContractMessageBoardRulesParams = DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams.MessageBoardRulesParams;

namespace Norvivio.Bl.Layout
{
    /// <summary>
    /// The layout message built from the client's layout, for the LayoutManager service's Update (038's LayoutManager and
    /// SaveLayoutCommand). Each part is the reverse of the client constructor that reads it (131's Layout and Cell, the
    /// contracts' CellVideoParameters, MapArrangement, AlertPanelViewConfiguration, and 131's FullBoardSettings).
    /// </summary>
    public sealed partial class Layout
    {
        public Layout(ILayout layout) : this()
        {
            Id = layout.LayoutGuid.ToString();
            DisplayName = layout.DisplayName ?? string.Empty;
            DisplayId = (string)layout.DisplayId ?? string.Empty;
            IsUserDefined = layout.IsUserDefined;
            IsForAlarm = layout.IsForAlarm;
            AlarmMode = layout.IsAlarmMode;
            MapId = layout.MapId == Guid.Empty ? string.Empty : layout.MapId.ToString();
            MapViewMode = (EMapViewMode)(int)layout.MapViewMode;
            if (layout.AlertPanelViewState != null)
                AlertPanelState = toMessage(layout.AlertPanelViewState);
            if (layout.MapArrangement != null)
                MapArrangement = toMessage(layout.MapArrangement);
            foreach (var cell in layout.Cells)
                Cells[cell.Position] = toMessage(cell);
        }

        private static AlertPanelViewConfiguration toMessage(ContractAlertPanelViewConfiguration state) => new AlertPanelViewConfiguration
        {
            MiddlePercent = state.MiddlePercent,
            OpeningState = (AlertPanelViewConfiguration.Types.EAlertPanelOpeningState)(int)state.OpeningState,
            PanelState = (AlertPanelViewConfiguration.Types.EAlertPanelState)(int)state.AlertPanelState,
            ControlCountInLine = state.ControlCountInLine,
            EventFilterMask = (int)state.AlertPanelEventFilter
        };

        private static MapArrangement toMessage(ContractMapArrangement arrangement)
        {
            var message = new MapArrangement
            {
                ZoomValue = arrangement.Zoom ?? 0,
                ZoomPosition = arrangement.Position.HasValue ? new Primitive.Point { X = arrangement.Position.Value.X, Y = arrangement.Position.Value.Y } : null,
                IsLabelOn = arrangement.IsLabelOn,
                IsBlinkOn = arrangement.IsBlinkOn,
                IsThumbnail3DOn = arrangement.IsThumbnail3dOn,
                IsTopViewOn = arrangement.IsTopViewOn,
                ShowOfflineCameras = arrangement.ShowOfflineCameras,
                IsSwitchLayoutsOn = arrangement.IsSwitchLayoutsOn,
                MapTopViewportPosition = arrangement.MapTopViewportPosition ?? 0
            };
            foreach (var pair in arrangement.VideoTransparencyCollection)
                message.VideoTransparencyCollection[(int)pair.Key] = pair.Value;
            return message;
        }

        private static Cell toMessage(ICell cell)
        {
            var message = new Cell
            {
                Position = cell.Position,
                Dimensions = new Primitive.Size { Width = cell.Dimensions.Width, Height = cell.Dimensions.Height },
                LeftSiblingPosition = cell.LeftSiblingPosition,
                RightSiblingPosition = cell.RightSiblingPosition,
                TopSiblingPosition = cell.TopSiblingPosition,
                BottomSiblingPosition = cell.BottomSiblingPosition,
                CameraAp = cell.CameraAdapterNameForResolve ?? cell.CameraAdapter?.Name ?? string.Empty,
                RightSpring = cell.RightSpring,
                BottomSpring = cell.BottomSpring
            };
            message.LinkedCells.Add(cell.LinkedSiblingsPositions);
            if (cell.VideoParameters != null)
                message.VideoParameters = toMessage(cell.VideoParameters);
            if (cell.BoardSettings != null)
                message.BoardSettings = toMessage(cell.BoardSettings);
            if (cell.VideoStitchingParameters != null)
                message.VideoStitchingParameters = toMessage(cell.VideoStitchingParameters);
            return message;
        }

        private static VideoParameters toMessage(CellVideoParameters parameters)
        {
            var message = new VideoParameters
            {
                Microphone = parameters.Microphone ?? string.Empty,
                AudioVolume = parameters.AudioVolume,
                ShowTracking = parameters.ShowTrackingEnabled,
                AutoTracking = parameters.AutoTrackingEnabled,
                AutoFit = parameters.AutoFitEnabled,
                VideoFilter = (EVideoFilterType)parameters.VisualizationFilterId,
                RotateAngle = parameters.RotationAngle,
                StreamResolution = (ECameraStreamResolution)(int)parameters.StreamResolution,
                ShouldConnectToArchive = parameters.ShouldConnectToArchive,
                AspectRatioType = parameters.AspectRatioType,
                VideoStream = parameters.VideoStream ?? string.Empty,
                ShowOverlayText = parameters.OverlayTextEnabled,
                PanomorphViewType = parameters.PanomorphViewType == PanomorphViewType.Perimeter
                    ? VideoParameters.Types.EPanomorphViewType.Perimeter
                    : VideoParameters.Types.EPanomorphViewType.Ptz,
                ShowMasking = parameters.ShowMaskingEnabled,
                Tracks = new Primitive.StringList { Values = { parameters.Tracks ?? new string[0] } },
                SearchPatterns = new Primitive.StringList { Values = { parameters.SearchPatterns ?? new string[0] } }
            };
            if (parameters.ShowTextSourceFlags != null)
                message.ShowTextSourceFlags.Add(parameters.ShowTextSourceFlags);
            if (parameters.EquipmentInfo != null)
                message.EquipmentInfo = new EquipmentInfo
                {
                    RelaysPosition = parameters.EquipmentInfo.RelaysPositions != null
                        ? new ComponentsPositions(parameters.EquipmentInfo.RelaysPositions, parameters.EquipmentInfo.IsRelaysVisible) : null,
                    SensorsPosition = parameters.EquipmentInfo.SensorsPositions != null
                        ? new ComponentsPositions(parameters.EquipmentInfo.SensorsPositions, parameters.EquipmentInfo.IsSensorsVisible) : null,
                    LinksPositions = parameters.EquipmentInfo.LinksPositions != null
                        ? new ComponentsPositions(parameters.EquipmentInfo.LinksPositions, parameters.EquipmentInfo.IsLinksVisible) : null
                };
            if (parameters.DefaultZoomInfo != null)
                message.DefaultZoomInfo = new DefaultDigitalZoomParameters
                {
                    IsPanomorphOn = parameters.DefaultZoomInfo.IsPanomorphOn,
                    PanomorphPosition = (DefaultDigitalZoomParameters.Types.EPanomorphCameraPosition)(int)parameters.DefaultZoomInfo.CameraPosition,
                    ZoomParameters = parameters.DefaultZoomInfo.ZoomParameters == null ? null : new DigitalZoomParameters
                    {
                        ZoomPoint = new Primitive.Point { X = parameters.DefaultZoomInfo.ZoomParameters.ZoomPoint.X, Y = parameters.DefaultZoomInfo.ZoomParameters.ZoomPoint.Y },
                        ZoomValue = parameters.DefaultZoomInfo.ZoomParameters.ZoomValue
                    }
                };
            return message;
        }

        private static VideoStitchingParameters toMessage(DRAREREX.BusinessLayer.Contracts.LogicalObjects.VideoStitchingParameters parameters)
        {
            var crop = parameters.CropRect;
            var message = new VideoStitchingParameters
            {
                IsStitchingConfigured = parameters.IsStitchingConfigured,
                Crop = { crop.Left, crop.Top, crop.Width, crop.Height }
            };
            var transform = parameters.Transform;
            if (transform != null)
                message.Transform = new VideoStitchingTransform
                {
                    TextureSize = new Primitive.SizeInt { Width = transform.TextureSize.Width, Height = transform.TextureSize.Height },
                    Ratio = transform.Ratio,
                    IntrinsicMatrix = { (transform.IntrinsicMatrix ?? new float[0]).Select(value => (double)value) },
                    RotationMatrix = { (transform.RotationMatrix ?? new float[0]).Select(value => (double)value) },
                    WarpType = (VideoStitchingTransform.Types.EWarpType)(int)transform.WarpType
                };
            return message;
        }

        /// <summary>
        /// The board's event queries travel as their strings in SelectedFilters, which the reader parses back.
        /// </summary>
        private static FullBoardSettings toMessage(IFullBoardSettings settings)
        {
            var message = new FullBoardSettings { DefaultViewState = (FullBoardSettings.Types.EBoardViewState)(int)settings.DefaultBoardViewState };
            var board = settings.BoardParams;
            if (board == null)
                return message;

            var @params = new BoardParams { HidePanel = board.HidePanel, OpenLayoutOnEvent = board.OpenLayoutFlag, Name = board.Name ?? string.Empty };
            switch (board)
            {
                case IAlarmBoardParams alarm:
                    @params.AlarmBoardType = new AlarmBoardParams
                    {
                        Filters = { alarm.Filters.Select(filter => new AlarmBoardFilterParams { SourceAp = filter.SourceAp ?? string.Empty, Initiator = filter.Initiator ?? string.Empty, InitiatorType = filter.InitiatorType }) }
                    };
                    break;
                case IEventBoardParams events:
                    @params.EventBoardType = new EventBoardParams { StrictFiltering = events.StrictFilteringFlag };
                    break;
                case ICounterBoardParams counter:
                    @params.CounterBoardType = new CounterBoardParams { Factor = counter.Factor, AveragingIntervalType = (EAveragingIntervalType)(int)counter.AveragingIntervalType };
                    break;
                case IMessageBoardParams messages:
                    @params.MessageBoardType = new MessageBoardParams { Rules = messages.Rules == null ? null : toMessage(messages.Rules) };
                    break;
                case IStatusBoardParams status:
                    @params.StatusBoardType = new StatusBoardParams { ShowOnlyProblemServers = status.ShowOnlyProblemServers };
                    @params.SelectedFilters.Add(status.SelectedServerList ?? Enumerable.Empty<string>());
                    break;
                case IWebBoardParams web:
                    @params.WebBoardType = new WebBoardParams { UrlAddress = web.UrlAddress ?? string.Empty, WebEngine = (WebBoardParams.Types.EWebEngineType)(int)web.Engine, ScriptPath = web.ScriptPath ?? string.Empty };
                    break;
                case IEquipmentBoardParams equipment:
                    @params.EquipmentBoardType = new EquipmentBoardParams
                    {
                        SortColumn = equipment.SortColumn,
                        SortDescending = equipment.SortDescending,
                        LastNameSortDescending = equipment.LastNameSortDescending,
                        HideFilters = equipment.HideFilters,
                        SearchFilter = equipment.SearchFilter ?? string.Empty,
                        MapFilter = string.Join(";", equipment.MapFilters ?? new string[0]),
                        NodeFilters = { equipment.NodeFilters ?? new string[0] },
                        VendorFilters = { equipment.VendorFilters ?? new string[0] },
                        ComponentTypeFilters = { equipment.ComponentTypeFilters ?? new string[0] },
                        TypeFilters = { equipment.TypeFilters ?? new string[0] },
                        StateFilters = { equipment.StateFilters ?? new string[0] }
                    };
                    break;
            }
            if (!(board is IStatusBoardParams) && board.EventQueries != null)
                @params.SelectedFilters.Add(board.EventQueries.Select(query => query.ToString()));
            message.Params = @params;
            return message;
        }

        /// <summary>
        /// The picture itself is not part of the message: only its id and fit flag are.
        /// </summary>
        private static MessageBoardRulesParams toMessage(ContractMessageBoardRulesParams rules)
        {
            var message = new MessageBoardRulesParams
            {
                Message = rules.Message ?? string.Empty,
                IsShowLastEvent = rules.IsShowLastEvent,
                IsCommentNeeded = rules.IsCommentNeeded,
                IsCommentRequired = rules.IsCommentRequired,
                IsActiveCameraMode = rules.IsActiveCameraMode,
                IsAlertCameraMode = rules.IsAlertCameraMode,
                IsRelatedCameraMode = rules.IsRelatedCameraMode,
                IsRelatedToLinkedCameraMode = rules.IsRelatedToLinkedCameraMode,
                IsShowEvents = rules.IsShowEvents,
                TextColor = rules.TextColor.IsEmpty ? string.Empty : $"#{rules.TextColor.ToArgb():X8}",
                TextFont = rules.TextFont == null ? string.Empty : new global::System.Drawing.FontConverter().ConvertToInvariantString(rules.TextFont)
            };
            if (rules.Buttons != null)
                message.Buttons.Add(rules.Buttons.Select(button => new MessageBoardButtonParams
                {
                    Text = button.Text ?? string.Empty,
                    Macro = button.Macro ?? string.Empty,
                    Image = button.Image ?? string.Empty,
                    Column = button.Column,
                    IsCloseOnClick = button.IsCloseOnClick
                }));
            if (rules.Image != null)
                message.Image = new MessageBoardImageParams { ImageId = rules.Image.ImageId.ToString(), IsFit = rules.Image.IsFit };
            return message;
        }
    }
}
