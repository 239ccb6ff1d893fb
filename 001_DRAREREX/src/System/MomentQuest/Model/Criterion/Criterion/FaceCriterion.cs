/*
 * Face search criterion made of a face, a gender and an age-span parameter, appended to
 * ParameterList in that order after the base entries. The four normal constructors differ only in
 * how the face is given: a time and rectangle string, a FaceId with similarity, a path with
 * similarity, or nothing; each sets IsFace and a zero contact duration. Gender and age carry a
 * minimum serialization version, so the deserializing constructor supplies defaults when stored
 * data leaves them null. Clone copies the object and then writes this instance's face, gender and
 * age values onto the copy.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using System.Linq;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    [Serializable]
    public class FaceCriterion : SerializableCriterion
    {
        /// <summary>
        /// Returned by GetSerializationVersion and also used as MinVersion for the gender and age
        /// fields, so both uses read this one constant.
        /// </summary>
        protected const int CURRENT_VERSION = 2;

        [Serialize("Face")] private readonly FaceParameter _face;
        /// <summary>
        /// With MinVersion set, these two may be absent from data stored at an earlier version,
        /// which is why the deserializing constructor checks them for null.
        /// </summary>
        [Serialize("Gender", MinVersion = CURRENT_VERSION)] private readonly GenderParameter _gender;
        [Serialize("Age", MinVersion = CURRENT_VERSION)] private readonly AgeSpanParameter _ageSpan;

        protected override int GetSerializationVersion()
        {
            return CURRENT_VERSION;
        }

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
            FillParameterList();
        }

        /// <summary>
        /// Identifies the face by FaceId; the similarity is stored as given, with no range check
        /// here.
        /// </summary>
        public FaceCriterion(FaceId id, int similarity)
        {
            _face = new FaceParameter
                {
                    Enabled = true,
                    IsVisible = true,
                    IsFace = true,
                    ContactDuration = TimeSpan.Zero,
                    FaceID = id,
                    Similarity = similarity
                };

            _gender = new GenderParameter();
            _ageSpan = new AgeSpanParameter();
            FillParameterList();
        }

        public FaceCriterion(string path, int similarity)
        {
            _face = new FaceParameter
                {
                    Enabled = true,
                    IsVisible = true,
                    IsFace = true,
                    ContactDuration = TimeSpan.Zero,
                    Face = path,
                    Similarity = similarity
                };

            _gender = new GenderParameter();
            _ageSpan = new AgeSpanParameter();
            FillParameterList();
        }

        public FaceCriterion()
        {
            _face = new FaceParameter
                {
                    Enabled = true,
                    IsVisible = true,
                    IsFace = true,
                    ContactDuration = TimeSpan.Zero
                };

            _gender = new GenderParameter();
            _ageSpan = new AgeSpanParameter();
            FillParameterList();
        }

        public FaceCriterion(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Defaults are filled in before FillParameterList runs, so this constructor never adds
            // a null gender or age entry to the list.
            if (_gender == null)
            {
                _gender = new GenderParameter();
            }

            if (_ageSpan == null)
            {
                _ageSpan = new AgeSpanParameter();
            }

            FillParameterList();
        }

        protected override void FillParameterList()
        {
            base.FillParameterList();
            ParameterList.Add(_face);
            ParameterList.Add(_gender);
            ParameterList.Add(_ageSpan);
        }

        public override ICriterion Clone()
        {
            var result = this.Clone<FaceCriterion>();

            // First throws if the copy has no FaceParameter; the gender and age lookups below use
            // FirstOrDefault and skip their copy step when none is found.
            var oldFaceParameter = result.ParameterList.OfType<FaceParameter>().First();
            oldFaceParameter.ImageRatio = _face.ImageRatio;
            oldFaceParameter.Rectangle = _face.Rectangle;

            var oldGenderParameter = result.ParameterList.OfType<GenderParameter>().FirstOrDefault();
            if (oldGenderParameter != null)
            {
                // Both flags are copied separately, so a criterion with both or neither set keeps
                // that combination.
                oldGenderParameter.IsMale = _gender.IsMale;
                oldGenderParameter.IsFemale = _gender.IsFemale;
            }

            var oldAgeSpanParameter = result.ParameterList.OfType<AgeSpanParameter>().FirstOrDefault();
            if (oldAgeSpanParameter != null)
            {
                // From and To are copied as they are; no order between them is checked here.
                oldAgeSpanParameter.From = _ageSpan.From;
                oldAgeSpanParameter.To = _ageSpan.To;
            }

            return result;
        }
    }
}
