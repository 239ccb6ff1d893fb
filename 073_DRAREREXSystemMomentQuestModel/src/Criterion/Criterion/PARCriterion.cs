/*
 * Person-attribute criterion with five parameters: age, action, gender, clothes and orientation.
 * Both constructors go through initCriterion, which fills any missing parameter with a default and
 * then registers all five in the parameter list. Access is gated by the face-recognition
 * personal-data permission.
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
    public class PARCriterion : SerializableCriterion
    {
        #region Private Fields

        [Serialize("Age")]
        private PARAgeParameter _age;

        [Serialize("Action")]
        private PARActionParameter _action;

        [Serialize("Gender")]
        private PARGenderParameter _gender;

        [Serialize("Clothes")]
        private PARClothesParameter _clothes;

        [Serialize("Orientation")]
        private PAROrientationParameter _orientation;

        #endregion

        public PARCriterion()
        {
            initCriterion();
        }

        public PARCriterion(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            initCriterion();
        }

        public override bool AcceptPersonalDataRestrictions()
        {
            // This shares the face-recognition permission check with FaceCriterion, not the
            // similarity-search check.
            return SecurityPermissionChecker.CheckAccessToFaceRecognitionPersonalData();
        }

        protected override void FillParameterList()
        {
            base.FillParameterList();

            // The order of the list is age, action, gender, clothes, orientation, after the base
            // criterion's entries.
            ParameterList.Add(_age);
            ParameterList.Add(_action);
            ParameterList.Add(_gender);
            ParameterList.Add(_clothes);
            ParameterList.Add(_orientation);
        }

        /// <summary>
        /// The fields are not readonly, so this can assign them after the base serialization
        /// constructor has run. Parameters restored from stored data are kept, and only null fields
        /// get a new default. FillParameterList has to come last so the list never holds null.
        /// </summary>
        private void initCriterion()
        {
            if(_age == null)
                _age = new PARAgeParameter();
            if(_action == null)
                _action = new PARActionParameter();
            if(_gender == null)
                _gender = new PARGenderParameter();
            if(_clothes == null)
                _clothes = new PARClothesParameter();
            if(_orientation == null)
                _orientation = new PAROrientationParameter();
            FillParameterList();
        }
    }
}
