/*
 * Search criterion with one blip parameter. Both constructors go through initCriterion, which
 * creates the parameter only when it is absent and then registers it in the parameter list.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using System;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    [Serializable]
    public class BlipCriterion : SerializableCriterion
    {
        #region Private Fields

        [Serialize("BlipParameter")]
        private BlipParameter _blipParameter;

        #endregion

        public BlipCriterion() {
            initCriterion();            
        }

        public BlipCriterion(SerializationInfo info, StreamingContext context) : base(info, context) {
            initCriterion();
        }

        protected override void FillParameterList()
        {
            base.FillParameterList();
            
            ParameterList.Add(_blipParameter);
        }

        /// <summary>
        /// The null check keeps a parameter already restored by the base serialization constructor
        /// and builds an enabled, visible default only when none is there.
        /// </summary>
        private void initCriterion() {
            if(_blipParameter == null)
                _blipParameter = new BlipParameter { Enabled = true, IsVisible = true };
            FillParameterList();
        }
    }
}
