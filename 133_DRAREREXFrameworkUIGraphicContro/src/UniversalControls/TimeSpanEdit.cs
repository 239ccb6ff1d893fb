/*
 * Spin editor for a TimeSpan value that uses TimeSpanValidator for its text components and starts
 * at zero.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    /// <summary>
    /// Редактор периода времени
    /// </summary>
    public class TimeSpanEdit : BaseSpinEdit
    {
        public TimeSpanEdit()
            : base( false, false )
        {
            Edit.Value = TimeSpan.Zero;

            // Width is fixed at 120, and the height follows the layout's minimum.
            FixedSize = new Size( 120, Layout.MinimumSize.Height );
            if ( Edit is TextBox textBox )
                textBox.CaretPos = 6;
        }

        public TimeSpan TimeSpan
        {
            // Unboxes the edit's value, so this throws InvalidCastException if the value is not a
            // TimeSpan.
            get => ( TimeSpan ) Edit.Value;

            set => Edit.Value = value;
        }

        protected override ComponentsValidator CreateValidator()
        {
            return new TimeSpanValidator();
        }
    }
}
