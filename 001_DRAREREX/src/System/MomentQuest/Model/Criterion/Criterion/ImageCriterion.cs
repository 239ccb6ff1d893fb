/*
 * Criterion that searches by an image region rather than a face: its single face parameter has
 * IsFace false and a zero contact duration. One constructor records a search time and rectangle
 * string, the default leaves them unset, and every constructor ends with FillParameterList, which
 * appends the parameter after the base entries.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.Framework.Utility;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    [Serializable]
    public class ImageCriterion : SerializableCriterion
    {
        [Serialize("Face")] private readonly FaceParameter _face;

        public ImageCriterion(DateTime time, string faceRect)
        {
            // Same settings as FaceCriterion's time-and-rectangle constructor except that IsFace
            // is false, which is what separates image search from face search here.
            _face = new FaceParameter
                {
                    Enabled = true,
                    IsVisible = true,
                    SearchFaceRect = faceRect,
                    SearchFaceTime = time, 
                    IsFace = false, 
                    ContactDuration = TimeSpan.Zero
                };

            FillParameterList();
        }

        public ImageCriterion()
        {
            _face = new FaceParameter
                {
                    Enabled = true,
                    IsVisible = true,
                    IsFace = false,
                    ContactDuration = TimeSpan.Zero
                };

            FillParameterList();
        }

        public ImageCriterion(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            FillParameterList();
        }

        protected override void FillParameterList()
        {
            base.FillParameterList();
            ParameterList.Add(_face);
        }
    }
}
