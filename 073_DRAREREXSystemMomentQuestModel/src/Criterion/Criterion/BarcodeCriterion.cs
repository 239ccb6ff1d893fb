/*
 * Search criterion that holds one barcode parameter, created enabled and visible, and lists it
 * after the base criterion's own parameters.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using System;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    [Serializable]
    public class BarcodeCriterion : SerializableCriterion
    {
        #region Private Fields

        [Serialize("Barcode")]
        private readonly BarcodeParameter _barcode;

        #endregion

        public BarcodeCriterion()
        {
            // The parameter has to exist before FillParameterList runs, because that method adds
            // whatever the field holds at that moment.
            _barcode = new BarcodeParameter {Enabled = true, IsVisible = true};
            FillParameterList();
        }

        public BarcodeCriterion(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Nothing here creates _barcode, so the list receives whatever value the base
            // serialization constructor left in the field.
            FillParameterList();
        }

        protected override void FillParameterList()
        {
            base.FillParameterList();

            ParameterList.Add(_barcode);
        }
    }
}
