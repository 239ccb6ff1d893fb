/*
 * Search criterion that holds one comment parameter, created enabled and visible, and lists it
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
    public class CommentCriterion : SerializableCriterion
    {
        #region Private Fields

        [Serialize("Comment")]
        private readonly CommentParameter _comment;

        #endregion

        public CommentCriterion()
        {
            // The parameter is created before FillParameterList, which adds the field's current
            // value to the list.
            _comment = new CommentParameter {Enabled = true, IsVisible = true};
            FillParameterList();
        }

        public CommentCriterion(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Nothing here creates _comment, so the list receives whatever the base serialization
            // constructor left in the field.
            FillParameterList();
        }

        protected override void FillParameterList()
        {
            base.FillParameterList();

            ParameterList.Add(_comment);
        }
    }
}
