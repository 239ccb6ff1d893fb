/*
 * Similarity search criterion made of one FaceParameter with IsFace set to false and a zero
 * ContactDuration. Access is gated by the similarity-search personal-data permission, not the
 * face-recognition one. The constructors build the parameter, optionally with a search time and
 * rectangle string, or take it from the base serialization constructor, and then register it
 * through FillParameterList.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using System;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    [Serializable]
    public class ImageCriterion : SerializableCriterion
    {
        [Serialize("Face")]
        private readonly FaceParameter _face;

        public ImageCriterion(DateTime time, string faceRect)
        {
            // IsFace false is what sets this apart from FaceCriterion, whose face parameter always
            // sets it to true.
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

        public ImageCriterion(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // _face is not created here; the list receives whatever the base serialization
            // constructor restored.
            FillParameterList();
        }

        public override bool AcceptPersonalDataRestrictions()
        {
            // This check differs from the face criteria, which call
            // CheckAccessToFaceRecognitionPersonalData.
            return SecurityPermissionChecker.CheckAccessToSimilaritySearchPersonalData();
        }

        protected override void FillParameterList()
        {
            base.FillParameterList();

            ParameterList.Add(_face);
        }
    }
}
