/*
 * Builds the thumbnail for a board type. A switch maps each of seven board types to a skin ID
 * constant, a localized title and a localized tooltip title. Any other type leaves the skin ID
 * null, and the method then returns null instead of creating a control; BoardSelectorView treats a
 * null as skipping that type. For the known types, the control comes from the controls factory
 * with the chosen skin ID, board type and title, and the tooltip title is set on the result
 * afterwards.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PanelSelector;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;

namespace DRAREREX.Framework.UI.GraphicControls.PanelSelector
{
    public class PanelThumbnailFactory
    {
        /// <summary>
        /// Public skin IDs, one for each board type the factory supports, used to select each
        /// thumbnail's skin.
        /// </summary>
        public const string PANEL_THUMBNAIL_ALARM_SKIN_ID = "{0D9D5DDB-A3BC-488F-A28B-DAF21C7752E1}";
        public const string PANEL_THUMBNAIL_EVENT_SKIN_ID = "{A7790351-DCE6-49DC-8603-815AE99B32A8}";
        public const string PANEL_THUMBNAIL_STATUS_SKIN_ID = "{C14C48DE-1153-4823-A201-66517FD97405}";
        public const string PANEL_THUMBNAIL_COUNTER_SKIN_ID = "{36217E2E-2FAA-42BB-BD73-D8D98119CF41}";
        public const string PANEL_THUMBNAIL_MESSAGE_SKIN_ID = "{4B26D34D-4AE3-4DBA-9E21-ECE59866972F}";
        public const string PANEL_THUMBNAIL_WEB_SKIN_ID = "{8535854C-AE94-4CBC-8AFE-290E6B0241FA}";
        public const string PANEL_THUMBNAIL_EQUIPMENT_SKIN_ID = "{BB9CA73A-8ADE-4E9E-9465-A1FF8AE5D955}";

        /// <summary>
        /// Only CreateBoardThumbnail is used from this factory.
        /// </summary>
        readonly IGraphicControlsFactory _controlsFactory;

        public PanelThumbnailFactory(IUIControlsFactory controlsFactory)
        {
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");
        }

        public IBoardThumbnail CreatePanelThumbnail(BoardType boardType)
        {
            // skinId starts null so an unmatched board type can be detected after the switch;
            // title and toolTip start empty but are only used when a case matched.
            string skinId = null;
            string title = "";
            string toolTip = "";

            switch(boardType)
            {
                case BoardType.MqAlarmBoard:
                    skinId = PANEL_THUMBNAIL_ALARM_SKIN_ID;
                    title = StringResources.PanelSelectorView_AlarmPanel_Name;
                    toolTip = StringResources.PanelSelectorView_AlarmPanel_ToolTipTitle;
                    break;
                case BoardType.MqEventBoard:
                    skinId = PANEL_THUMBNAIL_EVENT_SKIN_ID;
                    title = StringResources.PanelSelectorView_EventPanel_Name;
                    toolTip = StringResources.PanelSelectorView_EventPanel_ToolTipTitle;
                    break;
                case BoardType.MqStatusBoard:
                    skinId = PANEL_THUMBNAIL_STATUS_SKIN_ID;
                    title = StringResources.PanelSelectorView_StatusPanel_Name;
                    toolTip = StringResources.PanelSelectorView_StatusPanel_ToolTipTitle;
                    break;
                case BoardType.MqCounterBoard:
                    skinId = PANEL_THUMBNAIL_COUNTER_SKIN_ID;
                    title = StringResources.PanelSelectorView_CounterPanel_Name;
                    toolTip = StringResources.PanelSelectorView_CounterPanel_ToolTipTitle;
                    break;
                case BoardType.MqMessageBoard:
                    skinId = PANEL_THUMBNAIL_MESSAGE_SKIN_ID;
                    title = StringResources.PanelSelectorView_MessagePanel_Name;
                    toolTip = StringResources.PanelSelectorView_MessagePanel_ToolTipTitle;
                    break;
                case BoardType.MqWebBoard:
                    skinId = PANEL_THUMBNAIL_WEB_SKIN_ID;
                    title = StringResources.PanelSelectorView_WebPanel_Name;
                    toolTip = StringResources.PanelSelectorView_WebPanel_ToolTipTitle;
                    break;
                case BoardType.MqEquipmentBoard:
                    skinId = PANEL_THUMBNAIL_EQUIPMENT_SKIN_ID;
                    title = StringResources.PanelSelectorView_EquipmentPanel_Name;
                    toolTip = StringResources.PanelSelectorView_EquipmentPanel_ToolTipTitle;
                    break;
            }

            // Example: a board type not listed in the switch arrives here with skinId still null
            // and yields null, so callers must check the result.
            if (string.IsNullOrEmpty(skinId))
            {
                return null;
            }

            IBoardThumbnail result = _controlsFactory.CreateBoardThumbnail(skinId, boardType, title);
            // The tooltip is not a creation argument, so it is assigned on the returned thumbnail.
            result.ToolTipInfo.Title = toolTip;
            return result; 
        }
    }
}
