/*
 * Criterion holding a single tampering type parameter. Both constructors call initCriterion, which
 * creates a default type when none was set or deserialized and then fills ParameterList with the
 * base entries followed by that type.
 */
using System.Runtime.Serialization;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    public class TamperingCriterion : SerializableCriterion
    {
        /// <summary>
        /// Not readonly, so that initCriterion can assign the default.
        /// </summary>
        [Serialize("TamperingType")]
        private TamperingTypeParameter _tamperingType;

        public TamperingCriterion ()
        {
            initCriterion ();
        }


        public TamperingCriterion(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            initCriterion();
        }

        protected override void FillParameterList ()
        {
            base.FillParameterList ();
            ParameterList.Add (_tamperingType);
        }

        private void initCriterion ()
        {
            if (_tamperingType == null)
            {
                _tamperingType = new TamperingTypeParameter ();
            }

            FillParameterList ();
        }
    }
}
