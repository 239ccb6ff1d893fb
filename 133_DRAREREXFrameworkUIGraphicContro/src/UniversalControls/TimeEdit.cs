using System;
using System.Drawing;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    /// <summary>
    /// Редактор содержащий значения периода времени
    /// </summary>
    public class TimeEdit : BaseSpinEdit
    {
        public TimeEdit()
            : base( false, false )
        {
            // Starts at the current date and time. The width is fixed, and the height comes from
            // the layout's minimum.
            Edit.Value = DateTime.Now;
            SpinControl.Cycle = true;

            FixedSize = new Size( 200, Layout.MinimumSize.Height );
        }

        /// <summary>
        /// Настройка с только временем без даты
        /// </summary>
        public void SetTimeOnly()
        {
            if ( Edit.Validator is TimeComponentsValidator validator )
                validator.FormatString = "HH:mm:ss";

            // The date part is today at midnight, so Duration equals the entered time of day.
            Edit.Value = DateTime.Now.Date; // без даты
            FixedSize = new Size( 120, Layout.MinimumSize.Height );
            if ( Edit is TextBox textBox )
                textBox.CaretPos = 6; //дата скрыта, курсор на секундах
        }

        /// <summary>
        /// Настройка только под секунды и минуты
        /// </summary>
        public void SetMinutesSeconds()
        {
            if ( Edit.Validator is TimeComponentsValidator validator )
                validator.FormatString = "mm:ss";

            Edit.Value = DateTime.Now.Date; // без даты
            // Drops the edit's minimum width so it can fit within the 90-pixel width.
            Edit.MinimumSize = new Size( 0, Edit.MinimumSize.Height );
            FixedSize = new Size( 90, Layout.MinimumSize.Height );
        }

        /// <summary>
        /// Значение в виде времени
        /// </summary>
        public DateTime Time
        {
            get => ( DateTime ) Edit.Value;

            set => Edit.Value = value;
        }

        /// <summary>
        /// Значение в виде интервала от начала суток
        /// </summary>
        public TimeSpan Duration
        {
            get => Time.TimeOfDay;
            // Adds the span to today's date, while the getter returns only TimeOfDay. Example: 26
            // hours reads back as 2 hours.
            set => Time = DateTime.Now.Date + value;
        }

        protected override ComponentsValidator CreateValidator()
        {
            return new TimeComponentsValidator();
        }
    }
}
