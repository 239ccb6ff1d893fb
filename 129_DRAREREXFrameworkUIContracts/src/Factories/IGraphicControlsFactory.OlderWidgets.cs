using System;

using DRAREREX.Framework.UI.Contracts.GraphicControls.MonitorConfiguration;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Groups;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker.PickerParts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Rollback;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.Factories {

    /// <summary>
    /// The members the older widgets of 133 (the date and number pickers, ...) ask the factory for;
    /// the running client calls none of them.
    /// </summary>
    public partial interface IGraphicControlsFactory {

        IDayPickerPart CreateDayPickerPart(ValueContainer<DateTime> valueContainer, string skinId);
        IWeekDayPickerPart CreateWeekDayPickerPart(ValueContainer<DateTime> valueContainer, string skinId);
        IMonthPickerPart CreateMonthPickerPart(ValueContainer<DateTime> valueContainer, string skinId);
        IYearPickerPart CreateYearPickerPart(ValueContainer<DateTime> valueContainer, string skinId);
        INumberPickerPart CreateNumberPickerPart(ValueContainer<int> valueContainer, int minValue, int maxValue, string skinId);

        IRollbackTimeScale CreateRollbackTimeScale(string skinId);

        IZoomScale CreateZoomScale(string skinId);

        /// <summary>
        /// A monitor's layout button of the older monitor configuration panel.
        /// </summary>
        ILayoutButton CreateLayoutButton(string skinId);

        IToggleButtonGroup CreateToggleButtonGroup(string skinId);
    }
}
