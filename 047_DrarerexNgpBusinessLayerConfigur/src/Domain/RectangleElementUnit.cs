/*
 * Axis-aligned rectangle geometry for a visual element, kept as a RectangleF. SetState reads four
 * space-separated numbers (x, y, width, height), State writes them back in the same order with '.'
 * as the decimal separator, and SetToDefault picks a rectangle inset 0.01 on each side. A
 * rectangle with no area counts as empty, so a non-embedded element holding one is not valid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Domain
{
    internal class RectangleElementUnit : VisualElementBaseUnit, IRectangle
    {
        private RectangleF _rect = RectangleF.Empty;

        public RectangleElementUnit(NgpApplicationUnit p, VisualElementType unitType)
            : base(p, unitType)
        {
        }

        public RectangleElementUnit(NgpApplicationUnit p, VisualElementType unitType, string state)
            : base(p, unitType, state)
        {
        }

        protected override void SetState(string state)
        {
            // Exactly four tokens are required, and an empty string splits into one token and is
            // rejected; e.g. "0.1 0.2 0.5 0.4" gives X 0.1, Y 0.2, Width 0.5, Height 0.4.
            string[] values = state.Split(' ');
            if (values.Length != 4)
            {
                throw new ArgumentException("RectangleElementUnit bad format");
            }

            float[] fvalues = new float[values.Length];
            // The invariant conversion expects '.' decimals, which is what State produces.
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(float));
            for (int i = 0; i < fvalues.Length; ++i)
            {
                fvalues[i] = (float)converter.ConvertFromInvariantString(values[i]);
            }
            Shape = new RectangleF(fvalues[0], fvalues[1], fvalues[2], fvalues[3]);
        }
  
        [Browsable(false)]
        public RectangleF Shape
        {
            get
            {
                return _rect;
            }
            set
            {
                // Equal rectangles are ignored, so only a change dirties the unit and raises
                // PropertyChanged.
                if (_rect != value)
                {
                    _rect = value;
                    SetDirty();
                    OnPropertyChanged("Shape");
                }
            }
        }

        [Browsable(false)]
        public override string State
        {
            get
            {
                // Current-culture formatting is normalized to '.' so that SetState's invariant
                // parse can read it back.
                return string.Format("{0} {1} {2} {3}", Shape.X, Shape.Y, Shape.Width, Shape.Height).Replace(
                    CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".").Replace('/', '.');
            }
        }

        // переопределяем, для проведения специфичной проверки
        protected override bool IsEmpty()
        {
            // RectangleF.IsEmpty is true when the width or height is zero or negative, which makes
            // IsValid false for non-embedded rectangles.
            return this.Shape.IsEmpty;
        }

        // Нужно для того, чтобы устанавливать значение по умолчанию
        public override void SetToDefault()
        {
            // Covers 0.01 to 0.99 on both axes.
            Shape = new RectangleF(.01F, .01F, .98F, .98F);
        }
    }
}
