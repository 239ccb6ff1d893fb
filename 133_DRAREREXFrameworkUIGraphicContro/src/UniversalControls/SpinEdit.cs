/*
 * Integer spin-edit control: it pairs a NumericEdit with either an IntComponentsValidator or, when
 * validation is deferred, a DeferredIntValidator, and exposes the first component's range and
 * value as ints.
 */
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public class SpinEdit : BaseSpinEdit
    {
        #region Constructors

        public SpinEdit(int size = 66, bool vertical = false, bool deferValidation = false) : base(vertical, deferValidation)
        {
            // Seeds an int, which the (int) unbox in Value needs.
            Edit.Value = 0;
            Edit.SetFixedSize(new global::System.Drawing.Size(size, 0));
            FixedSize = Layout.MinimumSize;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The validator keeps limits as doubles; the getter rounds them to int, and the setter
        /// refreshes the spin range through UpdateSpin.
        /// </summary>
        public int Min
        {
            get => Edit.Validator[0].Min.Round();
            set
            {
                Edit.Validator[0].Min = value;
                Edit.UpdateSpin();
            }
        }

        public int Max
        {
            get => Edit.Validator[0].Max.Round();
            set
            {
                Edit.Validator[0].Max = value;
                Edit.UpdateSpin();
            }
        }

        public int Value
        {
            // Unboxes as int, widens to double and rounds back; a boxed value that is not an int
            // throws InvalidCastException.
            get => ((double)(int)Edit.Value).Round();
            set => Edit.Value = value;
        }

        #endregion Properties

        #region Methods

        protected override ComponentsValidator CreateValidator()
        {
            if (!DeferValidation)
            {
                return new IntComponentsValidator();
            }
            return new DeferredIntValidator();
        }

        protected override ISpinEditTextBox CreateEdit()
        {
            return new NumericEdit(SpinControl, CreateValidator());
        }

        #endregion Methods
    }
}
