/*
 * Face search criterion made of a face parameter plus eight attribute parameters: gender, age
 * span, liveliness, facial hair, glasses, hair colour, hair type and headwear. The five regular
 * constructors differ only in how the face is given: not at all, by a time and rectangle string,
 * by an image, by a FaceId or by a path. Each then creates default attribute parameters and calls
 * FillParameterList. The deserializing constructor replaces any attribute field still null with a
 * default, and Clone copies the image, gender and age values onto the copy by hand.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    [Serializable]
    public class FaceCriterion : SerializableCriterion
    {
        /// <summary>
        /// GetSerializationVersion returns this value, and every MinVersion on this class's
        /// serialized fields (2, 3 and 4) is at most this value.
        /// </summary>
        protected const int CURRENT_VERSION = 4;

        [Serialize("Face")]
        private readonly FaceParameter _face;

        /// <summary>
        /// Gender and Age carry MinVersion 2, Liveliness 3 and the five appearance fields 4, while
        /// Face carries none.
        /// </summary>
        [Serialize("Gender", MinVersion = 2)]
        private readonly GenderParameter _gender;

        [Serialize("Age", MinVersion = 2)]
        private readonly AgeSpanParameter _ageSpan;

        [Serialize("Liveliness", MinVersion = 3)]
        private readonly FaceLivelinessParameter _liveliness;

        [Serialize("FaceFacialHair", MinVersion = 4)]
        private readonly FaceFacialHairParameter _facialHair;

        [Serialize("FaceGlasses", MinVersion = 4)]
        private readonly FaceGlassesParameter _glasses;

        [Serialize("FaceHairColor", MinVersion = 4)]
        private readonly FaceHairColorParameter _hairColor;

        [Serialize("FaceHairType", MinVersion = 4)]
        private readonly FaceHairTypeParameter _hairType;

        [Serialize("FaceHeadwear", MinVersion = 4)]
        private readonly FaceHeadwearParameter _headwear;

        #region Protected Methods

        protected override int GetSerializationVersion()
        {
            return CURRENT_VERSION;
        }

        #endregion

        /// <summary>
        /// ContactDuration is zero in every FaceCriterion constructor, against one second in
        /// FaceContactsCriterion. The time and rectangle string locate the face to search for.
        /// </summary>
        public FaceCriterion(DateTime time, string faceRect)
        {
            _face = new FaceParameter
            {
                Enabled = true,
                IsVisible = true,
                SearchFaceRect = faceRect,
                SearchFaceTime = time,
                IsFace = true,
                ContactDuration = TimeSpan.Zero
            };

            _gender = new GenderParameter();

            _ageSpan = new AgeSpanParameter();

            _liveliness = new FaceLivelinessParameter();

            _facialHair = new FaceFacialHairParameter();

            _glasses = new FaceGlassesParameter();

            _hairColor = new FaceHairColorParameter();

            _hairType = new FaceHairTypeParameter();

            _headwear = new FaceHeadwearParameter();

            FillParameterList();
        }

        public FaceCriterion(Image image, int similarity)
        {
            // The cast comes before the division, so this is float division: 640 x 480 gives
            // 1.333, and a zero height gives infinity or NaN instead of throwing. The image must
            // not be null, because Width is read first.
            float imageRatio = (float)image.Width / image.Height;
            // The rectangle covers the whole image from the origin; a 640 x 480 image gives (0, 0,
            // 640, 480).
            var rect = new Rectangle(0, 0, image.Width, image.Height);
            _face = new FaceParameter
            {
                Enabled = true,
                IsVisible = true,
                IsFace = true,
                ContactDuration = TimeSpan.Zero,
                FaceImage = image,
                ImageRatio = imageRatio,
                Rectangle = rect,
                Similarity = similarity
            };

            _gender = new GenderParameter();

            _ageSpan = new AgeSpanParameter();

            _liveliness = new FaceLivelinessParameter();

            _facialHair = new FaceFacialHairParameter();

            _glasses = new FaceGlassesParameter();

            _hairColor = new FaceHairColorParameter();

            _hairType = new FaceHairTypeParameter();

            _headwear = new FaceHeadwearParameter();

            FillParameterList();
        }

        public FaceCriterion(FaceId id, int similarity)
        {
            // The face is given by FaceID instead of an image or path, with the caller's
            // Similarity.
            _face = new FaceParameter { Enabled = true, IsVisible = true, IsFace = true, ContactDuration = TimeSpan.Zero, FaceID = id, Similarity = similarity };

            _gender = new GenderParameter();

            _ageSpan = new AgeSpanParameter();

            _liveliness = new FaceLivelinessParameter();

            _facialHair = new FaceFacialHairParameter();

            _glasses = new FaceGlassesParameter();

            _hairColor = new FaceHairColorParameter();

            _hairType = new FaceHairTypeParameter();

            _headwear = new FaceHeadwearParameter();

            FillParameterList();
        }

        public FaceCriterion(string path, int similarity)
        {
            // The path goes into the Face property; Similarity is set as in the image and FaceId
            // constructors.
            _face = new FaceParameter { Enabled = true, IsVisible = true, IsFace = true, ContactDuration = TimeSpan.Zero, Face = path, Similarity = similarity };

            _gender = new GenderParameter();

            _ageSpan = new AgeSpanParameter();

            _liveliness = new FaceLivelinessParameter();

            _facialHair = new FaceFacialHairParameter();

            _glasses = new FaceGlassesParameter();

            _hairColor = new FaceHairColorParameter();

            _hairType = new FaceHairTypeParameter();

            _headwear = new FaceHeadwearParameter();

            FillParameterList();
        }
        public FaceCriterion()
        {
            // No face source is set here; every attribute parameter starts at its own default.
            _face = new FaceParameter
            {
                Enabled = true,
                IsVisible = true,
                IsFace = true,
                ContactDuration = TimeSpan.Zero
            };

            _gender = new GenderParameter();

            _ageSpan = new AgeSpanParameter();

            _liveliness = new FaceLivelinessParameter();

            _facialHair = new FaceFacialHairParameter();

            _glasses = new FaceGlassesParameter();

            _hairColor = new FaceHairColorParameter();

            _hairType = new FaceHairTypeParameter();

            _headwear = new FaceHeadwearParameter();

            FillParameterList();
        }

        public FaceCriterion(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The base serialization constructor can leave an attribute field null. Each such
            // field gets a fresh default here, so FillParameterList never adds null for these
            // eight. _face has no such fallback.
            if (_gender == null)
                _gender = new GenderParameter();

            if (_ageSpan == null)
                _ageSpan = new AgeSpanParameter();

            if (_liveliness == null)
                _liveliness = new FaceLivelinessParameter();

            if (_facialHair == null)
                _facialHair = new FaceFacialHairParameter();

            if (_glasses == null)
                _glasses = new FaceGlassesParameter();

            if (_hairColor == null)
                _hairColor = new FaceHairColorParameter();

            if (_hairType == null)
                _hairType = new FaceHairTypeParameter();

            if (_headwear == null)
                _headwear = new FaceHeadwearParameter();
            
            FillParameterList();
        }

        public override bool AcceptPersonalDataRestrictions()
        {
            // Access uses the same face-recognition permission check as FaceContactsCriterion and
            // PARCriterion.
            return SecurityPermissionChecker.CheckAccessToFaceRecognitionPersonalData();
        }

        protected override void FillParameterList()
        {
            // The face parameter comes first and the attributes follow in declaration order. Clone
            // looks parameters up by type with OfType, so it does not rely on these positions.
            base.FillParameterList();

            ParameterList.Add(_face);
            ParameterList.Add(_gender);
            ParameterList.Add(_ageSpan);
            ParameterList.Add(_liveliness);
            ParameterList.Add(_facialHair);
            ParameterList.Add(_glasses);
            ParameterList.Add(_hairColor);
            ParameterList.Add(_hairType);
            ParameterList.Add(_headwear);
        }
        public override ICriterion Clone()
        {
            var clone = this.Clone<FaceCriterion>();
            // First() throws if no FaceParameter is present; gender and age below use
            // FirstOrDefault and are skipped when missing.
            var faceClone = clone.ParameterList.OfType<FaceParameter>().First();
            faceClone.FaceImage = _face.FaceImage;
            faceClone.ImageRatio = _face.ImageRatio;
            faceClone.Rectangle = _face.Rectangle;
            var genderClone = clone.ParameterList.OfType<GenderParameter>().FirstOrDefault();
            if (genderClone != null)
            {
                // The gender flags are taken from this instance's _gender, not from whatever the
                // generic clone produced.
                genderClone.IsMale = _gender.IsMale;
                genderClone.IsFemale = _gender.IsFemale;
            }
            var ageClone = clone.ParameterList.OfType<AgeSpanParameter>().FirstOrDefault();
            if (ageClone != null)
            {
                // The age bounds are copied the same way. The other six attribute parameters get
                // no manual copy and hold what the generic clone produced.
                ageClone.From = _ageSpan.From;
                ageClone.To = _ageSpan.To;
            }
            return clone;
        }
    }
}
