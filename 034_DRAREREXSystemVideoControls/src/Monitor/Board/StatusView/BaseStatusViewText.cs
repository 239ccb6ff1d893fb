/*
 * Builds a horizontal row of status cells: one overall severity icon, then one cell per item
 * passed to SetStatusInfo, with the cell type chosen by the item's runtime type. The first call,
 * and any call whose item count differs from the current cell count, rebuilds the cells and their
 * layout; other calls update cells in place. Preferred widths are cached parallel to the cells, so
 * GetRequaredWidth and SetWidth exchange widths in one order: overall first, then cells. The row
 * background is pushed onto the cells instead of the row itself.
 */
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Video.Contracts.Controls.Boards;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Contracts.LayoutManager;


namespace DRAREREX.System.Video.Controls.Monitor.Board.StatusView
{
    public class BaseStatusViewText : BoardSelectableView, IStatusViewText
    {
        public const string STATUS_IMAGE_OVERALL_SKIN_ID = "{3BE453D5-5C13-46D9-AE08-6EF2A4F64245}";
        public const string STATUS_IMAGE_SKIN_ID = "{3B6853D5-1213-46D9-AE08-6EF2AF264245}";
        public const string LABEL_SKIN_ID = "{0B0939AA-6FA4-4AC7-8AE7-365E86A6CFAB}";

        private readonly SpringLayout _layout;
        private readonly IGraphicControlsFactory _factory;
        private string _oddImage;
        private string _evenImage;

        /// <summary>
        /// _statuses and _statusSizes are parallel: entry i of each describes the same cell, and
        /// both are cleared together.
        /// </summary>
        private readonly IList<IStatusTextViewControl> _statuses;
        private readonly IList<int> _statusSizes;
        /// <summary>
        /// Null until the first SetStatusInfo call creates it, and kept across rebuilds.
        /// </summary>
        private StateViewControl _overallStatus = null;

        private const int PREFERRED_STATUS_IMAGE_WIDTH = 29;
        private const int OFFSET = 2;

        protected BaseStatusViewText(IGraphicControlRenderer renderer, IGraphicControlsFactory factory) : base(renderer, factory.LayerFactory)
        {
            Layout = _layout = new SpringLayout();
            _factory = Guard.ArgumentNotNull(factory, "factory");
            _statuses = new List<IStatusTextViewControl>();
            _statusSizes = new List<int>();
        }

        public string OddImage
        {
            get { return _oddImage; }
            set
            {
                if (_oddImage != value)
                {
                    _oddImage = value;
                    UpdateBackground();
                }
            }
        }

        public string EvenImage
        {
            get { return _evenImage; }
            set
            {
                if (_evenImage != value)
                {
                    _evenImage = value;
                    UpdateBackground();
                }
            }
        }

        public void SetWidth(IEnumerable<int> widthCollection)
        {
            var widths = widthCollection.ToArray();

            // widths[0] sizes the overall icon and widths[i + 1] sizes cell i, so at least one
            // more entry than there are cells is needed. With three cells, {29, 40, 60, 55} gives
            // the cells 40, 60 and 55; heights are kept.
            _overallStatus.Size = new global::System.Drawing.Size(widths[0], _overallStatus.Size.Height);
            
            for (int i = 0; i < _statuses.Count; i++)
	        {
                _statuses[i].Size = new global::System.Drawing.Size(widths[i + 1], _statuses[i].Height);
	        }
        }

        public IEnumerable<int> GetRequaredWidth()
        {
            var requaredWidthCollection = new List<int>();

            // Before any status has been set there are no columns, so an empty list is returned.
            if (_overallStatus == null)
            {
                return requaredWidthCollection;
            }

            requaredWidthCollection.Add(PREFERRED_STATUS_IMAGE_WIDTH);
            // For example, cached cell widths {16, 48} yield {29, 16, 48}, in the order SetWidth
            // expects back.
            requaredWidthCollection.AddRange(_statusSizes);

            return requaredWidthCollection;
        }

        protected override void UpdateBackground()
        {
            // Selected or hovered wins over parity; otherwise odd rows take OddImage and even rows
            // EvenImage. The result goes to every cell, not to this widget's own background.
            var backgroundImage = IsSelected || IsHovered ? SelectedBackgroundImage : IsOdd ? OddImage : EvenImage;
            
            if (_overallStatus != null)
            {
                _overallStatus.BackgroundImage = backgroundImage;
            }

            foreach (var item in _statuses)
            {
                item.BackgroundImage = backgroundImage;
            }
        }

        protected void SetStatusInfo(StatusSeverity status, IEnumerable<object> infos, List<KeyValuePair<string, string>> toolTipInfos)
        {
            // infos and toolTipInfos are read by the same index, so toolTipInfos needs at least as
            // many entries as infos. infos is enumerated more than once, so it must yield the same
            // items each time.
            if (!tryCreateControls(status, infos, toolTipInfos))
            {
                _overallStatus.Status = status;

                var i = 0;
                foreach (var item in infos)
                {
                    var control = _statuses[i];

                    // Only changed cells are touched. object.Equals compares arrays by reference,
                    // so a new ArchiveAverageRecordTime[] counts as changed even with equal
                    // contents. The cached width is refreshed so GetRequaredWidth sees the new
                    // size.
                    if (!object.Equals(control.Status, item) && i < _statusSizes.Count && _statusSizes.Count > 0)
                    {
                        control.Status = item;
                        control.ToolTipInfo.Title = toolTipInfos[i].Key;
                        control.ToolTipInfo.Text = toolTipInfos[i].Value;
                        _statusSizes[i] = control.GetRequiredWidth();
                    }
                    i++;
                }
            }
        }

        private bool tryCreateControls(StatusSeverity status, IEnumerable<object> infos, List<KeyValuePair<string, string>> toolTipInfos)
        {

            //создание объединенного статусного поля
            if (_overallStatus == null)
            {
                _overallStatus = new StateViewControl(STATUS_IMAGE_OVERALL_SKIN_ID, _factory.CreateGraphicControlRenderer(), _factory);
                _overallStatus.Status = status;
                Controls.Add(_overallStatus);
            }

            //создание остальных статусов
            if (_statuses.Count != infos.Count())
            {
                clear();
                // Set again because the overall icon survives clear and may still hold the
                // previous severity.
                _overallStatus.Status = status;

                //Создание контролов
                var i = 0;
                foreach (var item in infos)
                {
                    IStatusTextViewControl control = null;
                    // An item of none of these three types gets no cell, but i still advances so
                    // the tooltip pairs stay aligned with infos.
                    if (item is StatusSeverity)
                        control = new StateViewControl(STATUS_IMAGE_SKIN_ID, _factory.CreateGraphicControlRenderer(), _factory);

                    if (item is string)
                        control = new TextViewControl(LABEL_SKIN_ID, _factory.CreateGraphicControlRenderer(), _factory);

                    if (item is ArchiveAverageRecordTime[])
                        control = new ArchiveAverageRecordTimeViewCollectionControl(_factory.CreateGraphicControlRenderer(), _factory);
                    
                    
                    if (control != null)
                    {
                        control.Status = item;
                        control.ToolTipInfo.Title = toolTipInfos[i].Key;
                        control.ToolTipInfo.Text = toolTipInfos[i].Value;

                        // Any cell finishing its skin re-runs UpdateBackground, which reapplies
                        // the row background to all cells.
                        control.SkinApplied += viewControl_SkinApplied;
                        
                        _statuses.Add(control);
                        Controls.Add(control);
                        _statusSizes.Add(control.GetRequiredWidth());
                    }
                    i++;
                }
                setConstraints();
                return true;
            }
            return false;
        }

        private void viewControl_SkinApplied(object sender, global::System.EventArgs e)
        {
            UpdateBackground();
        }

        private void clear()
        {
            // Cells are unsubscribed before disposal. The overall icon is not removed, but all
            // constraints are discarded, including its own, and setConstraints restores them.
            foreach (var control in _statuses)
            {
                control.SkinApplied -= viewControl_SkinApplied;
                control.Dispose();
                Controls.Remove(control);
            }

            _layout.DiscardConstraints();
            _statuses.Clear();
            _statusSizes.Clear();
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This method constructs controls, setups constraints between all controls.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This method constructs controls, setups constraints between all controls.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Suppression is OK here.")]
        private void setConstraints()
        {
            // The overall icon fills the row's height. Each cell then starts OFFSET pixels right
            // of the previous control and also fills the height; for example, an overall icon
            // ending at x = 29 puts the first cell's left edge at 31.
            _layout.SetConstraint(Edge.CenterY, _overallStatus, 0, Edge.CenterY, this);
            _layout.SetConstraint(Edge.Top, _overallStatus, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Bottom, _overallStatus, 0, Edge.Bottom, this);

            IGraphicControl prevControl = _overallStatus;
                
            foreach (var control in _statuses)
            {
                _layout.SetConstraint(Edge.Left, control, OFFSET, Edge.Right, prevControl);
                _layout.SetConstraint(Edge.Top, control, 0, Edge.Top, this);
                _layout.SetConstraint(Edge.Bottom, control, 0, Edge.Bottom, this);

                prevControl = control;
            }
        }
    }
}
