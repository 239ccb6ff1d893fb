/*
 * Base row view with a single name label. SetBaseStatusInfo puts the name in the label and in the
 * tooltip title, and the tooltip text in the tooltip body; the background shows the selected image
 * only while the row is selected or hovered.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Layouts;


namespace DRAREREX.System.Video.Controls.Monitor.Board.StatusView
{
    public class BaseStatusViewImage : BoardSelectableView
    {
        public string OddBackgroundImage { get; set; }

        public const string LABEL_SKIN_ID = "J23PKNB-EG54-41SS-25H1SD-G52354FG21SDF4G";

        protected readonly ILabel NameLabel;

        protected readonly SpringLayout SpringLayout;

        public BaseStatusViewImage(IGraphicControlRenderer renderer, IGraphicControlsFactory factory)
            : base(renderer, factory.LayerFactory)
        {
            // No constraints are added here; the layout and NameLabel are protected and left for
            // derived types to position.
            Layout = SpringLayout = new SpringLayout();

            NameLabel = factory.CreateLabel(LABEL_SKIN_ID);
            NameLabel.IsEnabled = false;
            Controls.Add(NameLabel);
        }

        protected void SetBaseStatusInfo(string name, string toolTip)
        {
            NameLabel.Text = name;

            ToolTipInfo.Title = name;
            ToolTipInfo.Text = toolTip;
        }

        protected override void UpdateBackground()
        {
            // A row that is neither selected nor hovered gets no background image, whatever its
            // odd or even position.
            BackgroundImage = IsSelected || IsHovered ? SelectedBackgroundImage : null;
        }
    }
}
