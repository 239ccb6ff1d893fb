/*
 * Face criterion whose single face parameter has a one-second contact duration. One constructor
 * seeds that parameter with a search time and rectangle string, the other leaves them unset; both,
 * like the deserializing constructor, call FillParameterList to append it after the base entries.
 * Clone copies the object and then writes this instance's ImageRatio and Rectangle onto the copy's
 * face parameter.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.Framework.Utility;
using System.Linq;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    [Serializable]
    public class FaceContactsCriterion : SerializableCriterion
    {
        [Serialize("Face")] private readonly FaceParameter _face;

        public FaceContactsCriterion(DateTime time, string faceRect)
        {
            _face = new FaceParameter
            {
                Enabled = true,
                IsVisible = true,
                SearchFaceRect = faceRect,
                SearchFaceTime = time,
                IsFace = true,
                ContactDuration = TimeSpan.FromSeconds(1)
            };

            FillParameterList();
        }

        public FaceContactsCriterion()
        {
            _face = new FaceParameter
            {
                Enabled = true,
                IsVisible = true,
                IsFace = true,
                ContactDuration = TimeSpan.FromSeconds(1)
            };

            FillParameterList();
        }

        public FaceContactsCriterion(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            FillParameterList();
        }

        protected override void FillParameterList()
        {
            base.FillParameterList();
            ParameterList.Add(_face);
        }

        public override ICriterion Clone()
        {
            var result = this.Clone<FaceContactsCriterion>();
            // First throws if the copy's ParameterList holds no FaceParameter; the one found
            // receives ImageRatio and Rectangle from this instance's _face.
            var oldFaceParameter = result.ParameterList.OfType<FaceParameter>().First();

            oldFaceParameter.ImageRatio = _face.ImageRatio;
            oldFaceParameter.Rectangle = _face.Rectangle;

            return result;
        }
    }
}
