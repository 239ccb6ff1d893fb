/*
 * Search criterion whose only own parameter is a comment, created enabled and visible; both the
 * default and the deserializing constructor end with FillParameterList, which runs the base fill
 * first and then appends that parameter.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.Framework.Utility;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    [Serializable]
    public class CommentCriterion : SerializableCriterion
    {
        [Serialize("Comment")] private readonly CommentParameter _comment;

        public CommentCriterion()
        {
            _comment = new CommentParameter {Enabled = true, IsVisible = true};

            FillParameterList();
        }

        public CommentCriterion(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            FillParameterList();
        }

        protected override void FillParameterList()
        {
            base.FillParameterList();
            // Appended after the base fill, so the comment follows whatever the base class places
            // in ParameterList.
            ParameterList.Add(_comment);
        }
    }
}
