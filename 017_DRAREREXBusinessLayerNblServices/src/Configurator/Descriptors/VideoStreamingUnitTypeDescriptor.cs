/*
 * Describes a video streaming unit for the property grid. The constructor fixes StreamingIndex and
 * attaches a folder browser to the Folder property and an empty-string check to DisplayName.
 * Config properties are taken straight from the unit when it has them. StreamingId is hidden from
 * the grid but can still be read as an int through its own property. DisplayId is shown one-based
 * when it is numeric, and assignments to it are ignored.
 */
using Norvivio.Bl.Config;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PropertyDescriptor = Norvivio.Bl.Config.PropertyDescriptor;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    /// <summary>
    /// Streaming Dispatcher property types are not clear for now.
    /// This class is created to inject cpecific attributes.
    /// </summary>
    public sealed class VideoStreamingUnitTypeDescriptor : UnitTypeDescriptor, IVideoStreamingUnitTypeDescriptor
    {
        public VideoStreamingUnitTypeDescriptor(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode,
            IUnitTypeDescriptor parent)
            : base(configUnit, domain, displayMode, parent)
        {
            var streamingIndexProperty = configUnit.Properties.FirstOrDefault(
                p => p.Id == PropertyName.StreamingIndex);
            // Uses the StreamingIndex property's ValueInt32 when present and non-null, otherwise
            // DisplayId parsed as an int, otherwise 0. For example, with no such property and
            // DisplayId "2", the index is 2.
            StreamingIndex = streamingIndexProperty?.ValueInt32 ??
                             (int.TryParse(configUnit.DisplayId, out var intDisplayId) ? intDisplayId : 0);
            Extend(new FolderBrowserAttributeCreator(this, PropertyName.Folder),
                new StringEmptyPropertyValidator(PropertyName.DisplayName));
        }

        protected override IList<PropertyDescriptor> CreateConfigProperties(IConfigUnit configUnit)
        {
            // A null unit or a null property list falls back to the base implementation.
            var properties = configUnit?.Properties?.ToList();
            return properties ?? base.CreateConfigProperties(configUnit!);
        }

        protected override string[] LoadPropertyNames => new string[] { PropertyName.Resolution, PropertyName.Fps };

        protected override UnitType[] UnacceptableUnitTypes { get; } = { UnitType.ArchiveContext };

        public int StreamingIndex { get; }

        public int StreamingId
        {
            get
            {
                // A DisplayNameValue that wraps an int is unwrapped, and a missing property or
                // null value gives 0. Any other value is cast directly, which throws
                // InvalidCastException unless it is a boxed int.
                var value = this[PropertyName.StreamingId].ValueOrDefault()?.Value;
                switch (value)
                {
                    case DisplayNameValue<object> displayValue
                        when displayValue.Value is int intVal:
                        return intVal;
                    default:
                        return (int)(value ?? 0);
                }
            }
        }

        public override DisplayId DisplayId
        {
            get
            {
                var displayId = base.DisplayId;
                // A numeric base id is shown one higher, so "0" becomes "1". A non-numeric id is
                // returned unchanged.
                return int.TryParse(displayId, out var result)
                    ? (DisplayId)string.Format("{0}", result + 1)
                    : displayId;
            }
            set { }
        }

        protected override void CreateAttributes(PropertyDescriptor property, List<Attribute> attributes)
        {
            base.CreateAttributes(property, attributes);
            // StreamingId gets Browsable(false), so the grid hides it while the StreamingId
            // property still reads its value.
            if (property.Id == PropertyName.StreamingId)
                attributes.Add(new BrowsableAttribute(false));
        }
    }
}
