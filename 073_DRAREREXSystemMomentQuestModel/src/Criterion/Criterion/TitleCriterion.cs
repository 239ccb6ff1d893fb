/*
 * Criterion holding one title parameter. A newly constructed criterion starts with the title
 * enabled and visible, while a deserialized one uses the restored field. Both constructors then
 * fill ParameterList with the base entries followed by the title.
 */
using System;
using System.Runtime.Serialization;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    [Serializable]
    public class TitleCriterion : SerializableCriterion
    {
        /// <summary>
        /// Readonly, so only the constructors set it.
        /// </summary>
        [Serialize("Title")] 
        private readonly TitleParameter _title;

        public TitleCriterion ()
        {
            _title = new TitleParameter
            {
                Enabled = true,
                IsVisible = true
            };
            FillParameterList();
        }

        public TitleCriterion (SerializationInfo info, StreamingContext context) : base(info, context)
        {
            FillParameterList();
        }

        protected override void FillParameterList ()
        {
            base.FillParameterList ();
            ParameterList.Add (_title);
        }

    }
}
