/*
 * Exposes an archive context unit's settings as typed properties over the descriptor's property
 * store. Every member except ArchiveRef reads and writes its named property directly. ArchiveRef
 * is read-only, and it normalises the stored value to a string.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class ArchiveContextUnitTypeDescriptor : UnitTypeDescriptor, IArchiveContextUnitTypeDescriptor
    {
        /// <summary>
        /// Adds nothing to the base construction.
        /// </summary>
        public ArchiveContextUnitTypeDescriptor(IConfigUnit configUnit,
                                                string domain,
                                                EUnitDisplayMode displayMode,
                                                IUnitTypeDescriptor parent)
            : base(configUnit, domain, displayMode, parent)
        {

        }

        public string ArchiveRef
        {
            get
            {
                // The value is read as object because the stored value may be either a plain
                // string or a DisplayNameValue wrapper.
                var value = GetPropertyValue<object>(PropertyName.ArchiveRef);
                switch (value)
                {
                    // For a wrapper, the inner value is used only if it is a string; a wrapper
                    // that holds any other value, or null, gives "".
                    case DisplayNameValue<object> obj: return obj.Value as string ?? "";
                    case string str: return str;
                    // A null value or any other type also gives "", so callers never receive null
                    // from this property.
                    default: return "";
                }
            }
        }

        public string StreamingId
        {
            get => GetPropertyValue<string>(PropertyName.StreamingId);
            set => SetPropertyValue(PropertyName.StreamingId, value);
        }

        public bool ConstantRecording
        {
            get => GetPropertyValue<bool>(PropertyName.ConstantRecording);
            set => SetPropertyValue(PropertyName.ConstantRecording, value);
        }

        public int BufferingTime
        {
            get => GetPropertyValue<int>(PropertyName.BufferingTime);
            set => SetPropertyValue(PropertyName.BufferingTime, value);
        }

        public int DayDepth
        {
            get => GetPropertyValue<int>(PropertyName.DayDepth);
            set => SetPropertyValue(PropertyName.DayDepth, value);
        }

        public double SpecificFps
        {
            get => GetPropertyValue<double>(PropertyName.SpecificFps);
            set => SetPropertyValue(PropertyName.SpecificFps, value);
        }

        public bool BindDetectorStoryboards
        {
            get => GetPropertyValue<bool>(PropertyName.BindDetectorStoryboards);
            set => SetPropertyValue(PropertyName.BindDetectorStoryboards, value);
        }
    }
}
