/*
 * A camera-stream property whose integer value is a streaming id that selects one of the owner's
 * video streaming units. Setting a new id replaces the expandable descriptor with the owner video
 * source's streaming unit of that id. Any other streaming property of the same owner that already
 * held the new id is given the old id, so the two properties swap. StreamingIndex stays as it was
 * at construction.
 */
using System;
using System.Diagnostics;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.System.Configuration.Contracts.Devices;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    [DebuggerDisplay("Name={Name}, Value={Value}, DisplayName={DisplayName}, PropertyType={PropertyType.FullName}")]
    public class VideoStreamingPropertyDescriptor : UnitPropertyDescriptor
    {
        public int StreamingIndex { get; }

        public VideoStreamingPropertyDescriptor(string name, bool isReadOnly,
            IVideoStreamingUnitTypeDescriptor videoStreamingTypeDescriptor,
            Norvivio.Bl.Config.EnumerationConstraints enumerationConstraints, ICameraStreamTypeDescriptor owner, Attribute[] attributes)
            : base(name, 0, typeof(int), isReadOnly, enumerationConstraints, null, attributes)
        {
            _owner = owner;

            ExpandableTypeDescriptor = videoStreamingTypeDescriptor;

            StreamingIndex = videoStreamingTypeDescriptor.StreamingIndex;
            // The initial value is the streaming id of the unit passed in, and that unit also
            // becomes the expandable descriptor.
            Value = videoStreamingTypeDescriptor.StreamingId;
        }

        private void setValue(object value)
        {
            // The incoming value is converted to int, so a boxed long or a numeric string such as
            // "2" becomes 2.
            int streamingId = Convert.ToInt32(value);
            base.Value = streamingId;
          // If no streaming unit has that id, FirstOrDefault leaves the expandable descriptor
          // null.
          ExpandableTypeDescriptor = _owner.VideoSource.GetUnitsOfType(UnitType.VideoStreaming).OfType<IVideoStreamingUnitTypeDescriptor>().FirstOrDefault(vs => vs.StreamingId == streamingId);
        }

        public override object Value
        {
            get => base.Value;
            set
            {
                // Assigning the value already held does nothing, which also stops the swap from
                // recursing.
                if (Value != null &&
                    Value.Equals(value))
                {
                    return;
                }

                object oldValue = Value;
                // The search runs before this property changes, so it finds the other property
                // holding the new id. Example: A holds 1 and B holds 2; setting A to 2 finds B,
                // sets A to 2, then sets B to 1. B's own search for 1 finds nothing and stops.
                global::System.ComponentModel.PropertyDescriptor oldPropertyDescriptor = _owner.Properties.SingleOrDefault(p =>
                    p.WrappedProperty is VideoStreamingPropertyDescriptor a && a.Value != null && a.Value.Equals(value));

                setValue(value);
                if (oldPropertyDescriptor == null)
                {
                    return;
                }

                oldPropertyDescriptor.SetValue(_owner, oldValue);
            }
        }

        private readonly ICameraStreamTypeDescriptor _owner;
    }
}
