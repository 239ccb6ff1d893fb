/*
 * Describes a search criterion for MomentQuest built from five parameters: a VMDA source, minimum
 * and maximum object size, an object type and a color range. Each parameter is held in a readonly
 * field tagged with a Serialize entry name. The fields are filled either by the regular
 * constructor or by the serialization constructor. FillParameterList then appends them to the base
 * class's ParameterList.
 */
using System;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

using TrackParameters = DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using TrackObjects = DRAREREX.System.MomentQuest.Model.Criterion.TrackObjects;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    /// <summary>
    /// Both constructors are protected, so instances come only from derived classes such as
    /// MqVelocityCriterion.
    /// </summary>
    public class MqCriterion : SerializableCriterion
    {
        /// <summary>
        /// These strings are the entry names under which each field is serialized, so renaming one
        /// changes the stored key.
        /// </summary>
        private const String VMDA_SOURCE_PARAMETER = "VmdaSourceParameter";
        private const String ENTRY_MIN_OBJECT_SIZE_PARAMETER = "minObjectSizeParameter";
        private const String ENTRY_MAX_OBJECT_SIZE_PARAMETER = "maxObjectSizeParameter";
        private const String ENTRY_OBJECT_TYPE_PARAMETER = "ObjectTypeParameter";
        private const String ENTRY_COLOR_RANGE_PARAMETER = "ColorRangeParameter";

        [Serialize(VMDA_SOURCE_PARAMETER)]
        protected readonly VmdaSourceParameter VmdaSourceParameter;

        [Serialize(ENTRY_MIN_OBJECT_SIZE_PARAMETER)]
        protected readonly MinObjectSizeParameter MinSize;

        [Serialize(ENTRY_MAX_OBJECT_SIZE_PARAMETER)]
        protected readonly MaxObjectSizeParameter MaxSize;

        [Serialize(ENTRY_OBJECT_TYPE_PARAMETER)]
        protected readonly ObjectTypeParameter ObjectType;

        [Serialize(ENTRY_COLOR_RANGE_PARAMETER)]
        protected readonly ColorRangeParameter Color;

        /// <summary>
        /// Each argument is stored as returned by Guard.ArgumentNotNull. Note that the argument
        /// order (color before object type) differs from the order used in FillParameterList.
        /// </summary>
        protected MqCriterion(VmdaSourceParameter vmdaSourceParameter, MinObjectSizeParameter minSize, MaxObjectSizeParameter maxSize, ColorRangeParameter color, ObjectTypeParameter objectTypeParameter)
        {
            VmdaSourceParameter = Guard.ArgumentNotNull(vmdaSourceParameter, "vmdaSourceParameter");
            MinSize = Guard.ArgumentNotNull(minSize, "minSize");
            MaxSize = Guard.ArgumentNotNull(maxSize, "maxSize");
            Color = Guard.ArgumentNotNull(color, "color");
            ObjectType = Guard.ArgumentNotNull(objectTypeParameter, "objectTypeParameter");
        }

        /// <summary>
        /// Assigns no fields itself and leaves the readonly parameters to whatever the base
        /// constructor does with info.
        /// </summary>
        protected MqCriterion(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override bool MQRequires
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Virtual so derived criteria can report abandoned-object support; this class answers
        /// false.
        /// </summary>
        public virtual bool IsAbandonedObjectAvailable
        {
            get
            {
                return false;
            }
        }

        protected override void FillParameterList()
        {
            // The base call comes first, so base parameters precede these five. The order is
            // source, min size, max size, object type, color.
            base.FillParameterList();
            ParameterList.Add(VmdaSourceParameter);
            ParameterList.Add(MinSize);
            ParameterList.Add(MaxSize);
            ParameterList.Add(ObjectType);
            ParameterList.Add(Color);
        }
    }
}
