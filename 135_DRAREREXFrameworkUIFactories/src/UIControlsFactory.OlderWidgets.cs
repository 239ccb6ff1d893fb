using System;

using DRAREREX.Framework.UI.Contracts.GraphicControls.MonitorConfiguration;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Groups;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker.PickerParts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Rollback;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Factories
{
    /// <summary>
    /// The older widgets of 133 that IGraphicControlsFactory.OlderWidgets asks for.
    /// </summary>
    public partial class UIControlsFactory
    {
        public IDayPickerPart CreateDayPickerPart(ValueContainer<DateTime> valueContainer, string skinId)
        {
            return new GraphicControls.Picker.PickerParts.DayPickerPart(valueContainer, skinId, CreateGraphicControlRenderer(), this);
        }

        public IWeekDayPickerPart CreateWeekDayPickerPart(ValueContainer<DateTime> valueContainer, string skinId)
        {
            return new GraphicControls.Picker.PickerParts.WeekDayPickerPart(valueContainer, skinId, CreateGraphicControlRenderer(), this);
        }

        public IMonthPickerPart CreateMonthPickerPart(ValueContainer<DateTime> valueContainer, string skinId)
        {
            return new GraphicControls.Picker.PickerParts.MonthPickerPart(valueContainer, skinId, CreateGraphicControlRenderer(), this);
        }

        public IYearPickerPart CreateYearPickerPart(ValueContainer<DateTime> valueContainer, string skinId)
        {
            return new GraphicControls.Picker.PickerParts.YearPickerPart(valueContainer, skinId, CreateGraphicControlRenderer(), this);
        }

        public INumberPickerPart CreateNumberPickerPart(ValueContainer<int> valueContainer, int minValue, int maxValue, string skinId)
        {
            return new GraphicControls.Picker.PickerParts.NumberPickerPart(valueContainer, minValue, maxValue, skinId, CreateGraphicControlRenderer(), this);
        }

        public IRollbackTimeScale CreateRollbackTimeScale(string skinId)
        {
            return new GraphicControls.Timeline.Rollback.RollbackTimeScale(new GraphicControls.OpenGL.Renderers.Timeline.Rollback.RollbackTimeScaleRenderer(), skinId, LayerFactory);
        }

        public IZoomScale CreateZoomScale(string skinId)
        {
            return new GraphicControls.DigitalZoom.ZoomScale(skinId, this, new GraphicControls.OpenGL.Renderers.ZoomScaleRenderer());
        }

        public ILayoutButton CreateLayoutButton(string skinId)
        {
            return new GraphicControls.MonitorConfiguration.LayoutButton(skinId, this, new GraphicControls.OpenGL.Renderers.ImageButtonRenderer());
        }

        public IToggleButtonGroup CreateToggleButtonGroup(string skinId)
        {
            return new GraphicControls.Groups.ToggleButtonGroup(skinId, CreateGraphicControlRenderer(), this);
        }
    }
}
