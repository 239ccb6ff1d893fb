/*
 * Holds a numeric control's state: the nullable value, the caret position and the admissible
 * range. It also keeps a private copy of the current thread culture's number format, whose decimal
 * digit count serves as the fraction length. From these it derives the display text, the input
 * pattern and the range check.
 */
using System.Globalization;
using System.Threading;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.NumericControl;

namespace DRAREREX.Framework.UI.WinFormControls.NumericControl
{
    public sealed class NumberControlContext : INumberControlContext
    {
        private readonly NumberFormatInfo _numberFormatInfo;
        private NumericLegitimateValues _legitimateValues;

        public NumberControlContext()
        {
            // Cloned so that changing NumberDecimalDigits affects only this context and not the
            // thread's culture, whose format can be read-only.
            _numberFormatInfo = (NumberFormatInfo)Thread.CurrentThread.CurrentCulture.NumberFormat.Clone();
            _legitimateValues = new NumericLegitimateValues();
            NumericValue = null;
            SelectionStart = 0;
        }

        public decimal? NumericValue { get; set; }

        public int SelectionStart { get; set; }

        public int FractionLenght
        {
            get { return _numberFormatInfo.NumberDecimalDigits; }
            set
            {
                _numberFormatInfo.NumberDecimalDigits = value;
            }
        }

        public string Text
        {
            get
            {
                // Formats with "N", then strips group separators. For example, 1234.5 with two
                // digits, ',' grouping and '.' decimals gives "1,234.50" and then "1234.50". A
                // null value gives empty text.
                return NumericValue.HasValue ? NumericValue.Value.ToString("N", _numberFormatInfo).Replace(_numberFormatInfo.NumberGroupSeparator, string.Empty) : string.Empty;
            }
        }

        public string RegularExpression
        {
            get
            {
                // Zero fraction digits allow digits only. Otherwise at most one separator is
                // allowed, followed by up to NumberDecimalDigits digits; two digits with '.' gives
                // ^[0-9]+[.]{0,1}[0-9]{0,2}?$.
                return FractionLenght == 0 ? "^[0-9]+$" :
                    "^[0-9]+[" + _numberFormatInfo.NumberDecimalSeparator + "]{0,1}[0-9]{0," + _numberFormatInfo.NumberDecimalDigits + "}?$";
            }
        }

        public NumericLegitimateValues LegitimateValues
        {
            get { return _legitimateValues; }
            set
            {
                Guard.ArgumentNotNull(value, "Range of the admissible values cannot be null");
                _legitimateValues = value;
            }
        }

        public bool CheckLegitimateValue()
        {
            // A null value never counts as legitimate, and both bounds are inclusive.
            return
                NumericValue.HasValue &&
                (NumericValue.Value >= _legitimateValues.Low && NumericValue.Value <= _legitimateValues.High);
        }
    }
}
