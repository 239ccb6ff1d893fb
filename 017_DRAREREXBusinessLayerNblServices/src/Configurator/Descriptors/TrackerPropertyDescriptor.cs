/*
 * Presents a tracker descriptor as one expandable property-grid row. The row is placed in the
 * tracker's category, labelled with the localized tracker name and formatted by
 * TrackerTypeConverter. It expands into the tracker's own properties through
 * ExpandableTypeDescriptor.
 */
namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    using global::System;
    using global::System.ComponentModel;
    using DRAREREX.BusinessLayer.Contracts.Configuration;
    using DRAREREX.Framework.UI.LocalizableResources;

    public class TrackerPropertyDescriptor : UnitPropertyDescriptor
    {
        public TrackerPropertyDescriptor( string name, ITrackerUnitTypeDescriptor tracker, bool isReadOnly )
            : base( name, tracker, tracker.GetType(), isReadOnly )
        {
            AttributeArray = new Attribute[]
                                 {
                                     new CategoryAttribute( tracker.Category ),
                                     new TypeConverterAttribute( typeof( TrackerTypeConverter ) ),
                                     new DisplayNameAttribute( StringResources.Tracker_DisplayNameAttribute ),
                                 };
            ExpandableTypeDescriptor = tracker;
        }
    }
}
