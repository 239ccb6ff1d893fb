/*
 * Base row view with a name label and a multi-line status label. SetBaseStatusInfo shows the name
 * in the first label and the tooltip text in the second, and copies both into the row's tooltip.
 * The background alternates by row parity unless the row is selected or hovered.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.System.Video.Controls.Monitor.Board.StatusView
{
    public class BaseStatusViewImageAndText : BoardSelectableView
    {
        public const string NAME_LABEL_SKIN_ID = "QG23N341K-1435G-7284G-ARK5MG-FB7423486B7";
        public const string STATUS_LABEL_SKIN_ID = "{69A6742F-BC06-4B5D-A5EB-516B3DFC86D5}";
        public string OddBackgroundImage { get; set; }


        /// <summary>
        /// Используется для отображения информации о целложном статусе.
        /// </summary>
        protected readonly ILabel TextStatus;

        protected readonly ILabel NameLabel;

        protected const int IMAGE_COLUMN_DIMENSION = 75;
        protected const int TOP_OFFSET = 4;
        protected const int LEFT_OFFSET = 7;
        protected readonly SpringLayout SpringLayout;

        protected BaseStatusViewImageAndText(IGraphicControlRenderer renderer, IGraphicControlsFactory factory) : base(renderer, factory.LayerFactory)
        {
            // Both the layout and the labels are protected, and no constraints are added here, so
            // positioning is left to derived types.
            Layout = SpringLayout = new SpringLayout();

            NameLabel = factory.CreateLabel(NAME_LABEL_SKIN_ID);
            NameLabel.IsEnabled = false;
            Controls.Add(NameLabel);

            TextStatus = factory.CreateLabel(STATUS_LABEL_SKIN_ID);
            TextStatus.IsEnabled = false;
            // Multi-line so the tooltip text set by SetBaseStatusInfo can span several lines.
            TextStatus.IsMultiLine = true;
            Controls.Add(TextStatus);
        }

        protected void SetBaseStatusInfo(string name, string toolTip)
        {
            TextStatus.Text = toolTip;
            NameLabel.Text = name;

            ToolTipInfo.Title = name;
            ToolTipInfo.Text = toolTip;
        }

        protected override void UpdateBackground()
        {
            // Selected or hovered uses SelectedBackgroundImage; otherwise odd rows use
            // OddBackgroundImage and even rows have none.
            BackgroundImage = IsSelected || IsHovered ? SelectedBackgroundImage : IsOdd ? OddBackgroundImage : null;
        }
    }
}
