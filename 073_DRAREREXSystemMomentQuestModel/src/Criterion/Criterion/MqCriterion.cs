/*
 * Base for criteria that report MQRequires as true, holding the parameters they share: the
 * VmdaSourceParameter source, heatmap, minimum and maximum object size, object type and color
 * range. Both constructors end in initCriterion, which defaults a missing heatmap and then fills
 * ParameterList through the virtual override. Subclass overrides therefore run while subclass
 * fields are still unassigned, so subclasses fill the list again in their own constructors. Data
 * is tagged with version 2.
 */
using System.Runtime.Serialization;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    public class MqCriterion : SerializableCriterion
    {
        /// <summary>
        /// Version 2 is the MinVersion of the heatmap entry, so version 1 data has no heatmap.
        /// </summary>
        private const int CURRENT_VERSION = 2;
        private const string VMDA_SOURCE_PARAMETER = "VmdaSourceParameter";
        private const string HEATMAP_PARAMETER = "HeatmapParameter";
        private const string ENTRY_MIN_OBJECT_SIZE_PARAMETER = "minObjectSizeParameter";
        private const string ENTRY_MAX_OBJECT_SIZE_PARAMETER = "maxObjectSizeParameter";
        private const string ENTRY_OBJECT_TYPE_PARAMETER = "ObjectTypeParameter";
        private const string ENTRY_COLOR_RANGE_PARAMETER = "ColorRangeParameter";

        /// <summary>
        /// Флаг, указывающий на то, что для работы данного критерия необходимо MQ.
        /// </summary>
        public override bool MQRequires
        {
            get
            {
                return true;
            }
        }

        [Serialize(VMDA_SOURCE_PARAMETER)]
        protected readonly VmdaSourceParameter VmdaSourceParameter;
        /// <summary>
        /// Unlike its neighbours, this field is not readonly, because initCriterion is a method
        /// rather than a constructor and may have to assign a default when deserialization left it
        /// null.
        /// </summary>
        [Serialize(HEATMAP_PARAMETER, MinVersion = 2)]
        protected HeatmapParameter HeatmapParameter;
        [Serialize(ENTRY_MIN_OBJECT_SIZE_PARAMETER)]
        protected readonly MinObjectSizeParameter MinSize;
        [Serialize(ENTRY_MAX_OBJECT_SIZE_PARAMETER)]
        protected readonly MaxObjectSizeParameter MaxSize;
        [Serialize(ENTRY_OBJECT_TYPE_PARAMETER)]
        protected readonly ObjectTypeParameter ObjectType;
        [Serialize(ENTRY_COLOR_RANGE_PARAMETER)]
        protected readonly ColorRangeParameter Color;

        protected MqCriterion(VmdaSourceParameter vmdaSourceParameter,
            HeatmapParameter heatmapParameter, MinObjectSizeParameter minSize, MaxObjectSizeParameter maxSize, ColorRangeParameter color, ObjectTypeParameter objectTypeParameter)
        {
            VmdaSourceParameter = Guard.ArgumentNotNull(vmdaSourceParameter, "vmdaSourceParameter");
            // Every argument is stored as returned by Guard.ArgumentNotNull. In the initCriterion
            // call that follows, the heatmap check finds a value, so only the list fill has
            // effect.
            HeatmapParameter = Guard.ArgumentNotNull(heatmapParameter, "heatmapParameter");
            MinSize = Guard.ArgumentNotNull(minSize, "minSize");
            MaxSize = Guard.ArgumentNotNull(maxSize, "maxSize");
            Color = Guard.ArgumentNotNull(color, "color");
            ObjectType = Guard.ArgumentNotNull(objectTypeParameter, "objectTypeParameter");
            initCriterion();
        }

        protected override int GetSerializationVersion()
        {
            return CURRENT_VERSION;
        }

        protected MqCriterion(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            initCriterion();
        }

        protected override void FillParameterList()
        {
            base.FillParameterList();
            // The shared parameters go in after whatever the base fill adds and before any
            // subclass parameters, since each override calls its base first.
            ParameterList.Add(VmdaSourceParameter);
            ParameterList.Add(HeatmapParameter);
            ParameterList.Add(MinSize);
            ParameterList.Add(MaxSize);
            ParameterList.Add(ObjectType);
            ParameterList.Add(Color);
        }

        private void initCriterion()
        {
            if (HeatmapParameter == null)
            {
                HeatmapParameter = new HeatmapParameter();
            }

            FillParameterList();
        }
    }
}
