/*
 * Criterion made of one required duration parameter, appended after the base parameters. The
 * regular constructor stores the given duration, and both constructors then fill ParameterList, so
 * the list includes the duration whichever way the object was created.
 */
using System;
using System.Runtime.Serialization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.BusinessLayer;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    [Serializable]
    public class TimeCriterion : SerializableCriterion
    {
        /// <summary>
        /// Entry name under which the duration is stored in serialized data.
        /// </summary>
        private const string ENTRY_DURATION_PARAMETER = "DurationParameter";

        [Serialize(ENTRY_DURATION_PARAMETER)]
        private readonly DurationParameter _duration;

        public TimeCriterion(DurationParameter duration)
        {
            _duration = Guard.ArgumentNotNull(duration, "duration");
            FillParameterList();
        }

        public TimeCriterion(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            FillParameterList();
        }
        protected override void FillParameterList()
        {
            base.FillParameterList();
            ParameterList.Add(_duration);
        }
    }
}
