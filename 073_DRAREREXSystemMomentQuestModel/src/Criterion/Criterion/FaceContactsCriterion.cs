/*
 * Face-contacts search criterion made of one FaceParameter marked as a face, with a one-second
 * ContactDuration and access gated by the face-recognition personal-data permission. Each
 * constructor builds or keeps the parameter and registers it through FillParameterList. Clone
 * copies the image-related face properties onto the copy by hand.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    [Serializable]
    public class FaceContactsCriterion : SerializableCriterion
    {
        [Serialize("Face")]
        private readonly FaceParameter _face;

        /// <summary>
        /// SearchFaceTime and SearchFaceRect fix the face to look for at a given moment; the
        /// parameterless constructor leaves both at their defaults.
        /// </summary>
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

            // FillParameterList must run after _face is assigned, or the list would receive null.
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

        public FaceContactsCriterion(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            FillParameterList();
        }

        public override bool AcceptPersonalDataRestrictions()
        {
            return SecurityPermissionChecker.CheckAccessToFaceRecognitionPersonalData();
        }

        protected override void FillParameterList()
        {
            base.FillParameterList();

            ParameterList.Add(_face);
        }

        public override ICriterion Clone()
        {
            // First() throws if the clone's list has no FaceParameter, and FillParameterList
            // always adds one. FaceImage, ImageRatio and Rectangle are then taken from this
            // instance, so the copy has the same values and image reference whatever the generic
            // clone carried.
            var clone = this.Clone<FaceContactsCriterion>();
            var faceClone = clone.ParameterList.OfType<FaceParameter>().First();
            faceClone.FaceImage = _face.FaceImage;
            faceClone.ImageRatio = _face.ImageRatio;
            faceClone.Rectangle = _face.Rectangle;
            return clone;
        }
    }
}
