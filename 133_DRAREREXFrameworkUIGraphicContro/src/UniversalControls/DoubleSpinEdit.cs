/*
 * Spin-edit control for double values: it builds a NumericEdit tied to the spin buttons with a
 * DoubleComponentsValidator, and exposes the first validator component's range and the boxed value
 * as doubles.
 */
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public class DoubleSpinEdit : BaseSpinEdit
    {
        #region Constructors

        public DoubleSpinEdit(int size = 66) : base(false, false)
        {
            // Seeds the boxed value as a double, which the (double) unbox in Value needs.
            Edit.Value = 0.0;
            Edit.SetFixedSize(new global::System.Drawing.Size(size, 0));
            FixedSize = Layout.MinimumSize;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Reads and writes the first validator component only; UpdateSpin then sends the new range
        /// to the spin buttons.
        /// </summary>
        public double Min
        {
            get => Edit.Validator[0].Min;
            set
            {
                Edit.Validator[0].Min = value;
                Edit.UpdateSpin();
            }
        }

        public double Max
        {
            get => Edit.Validator[0].Max;
            set
            {
                Edit.Validator[0].Max = value;
                Edit.UpdateSpin();
            }
        }

        public double Value
        {
            get => (double)Edit.Value;
            set => Edit.Value = value;
        }

        #endregion Properties

        #region Methods

        protected override ComponentsValidator CreateValidator()
        {
            return new DoubleComponentsValidator();
        }

        protected override ISpinEditTextBox CreateEdit()
        {
            return new NumericEdit(SpinControl, CreateValidator());
        }

        #endregion Methods
    }
}
