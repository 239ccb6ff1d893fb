using System;
using System.ComponentModel;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// An object as the property grid edits it: its properties, the object they belong to, and
    /// whether it is unchanged, changed or invalid.
    /// </summary>
    public interface IBaseObjectDescriptor : ICustomTypeDescriptor, ISupportEditingStatus, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// The object whose properties are shown.
        /// </summary>
        object WrappedObject { get; }

        /// <summary>
        /// True while the object is being created and does not exist yet.
        /// </summary>
        bool IsCreating { get; }

        /// <summary>
        /// True once the object is marked for removal.
        /// </summary>
        bool IsRemoving { get; set; }

        /// <summary>
        /// Raised after a property of the object (or of a nested descriptor) changed.
        /// </summary>
        event EventHandler<ObjectPropertyChangedEventArgs> ObjectPropertyChanged;

        /// <summary>
        /// Emits when the set of properties changed.
        /// </summary>
        IObservable<System.Reactive.Unit> Updated { get; }

        /// <summary>
        /// Shows another object of the same kind, keeping the editing state of the properties it
        /// shares with the one shown before.
        /// </summary>
        void Update(object wrappedObject);

        void Extend(params IObjectDescriptorExtender[] extenders);

        /// <summary>
        /// The properties the grid shows.
        /// </summary>
        System.Collections.Generic.IEnumerable<PropertyDescriptorWrapper> Properties { get; }

        /// <summary>
        /// Loads the properties before they are shown (the configuration tabs call it on selection).
        /// </summary>
        void AcquireProperties();

        /// <summary>
        /// Undoes the edits of every changed property.
        /// </summary>
        void ResetProperties();

        void ResetProperty(string propertyName);

        /// <summary>
        /// The changes of the descriptor's properties, by name (the first change set holds them all).
        /// </summary>
        IObservable<DynamicData.IChangeSet<PropertyDescriptorWrapper, PropertyName>> PropertiesChanged { get; }

        /// <summary>
        /// The value the grid holds now for the named property; the type's default while the property is absent.
        /// </summary>
        T GetPropertyValue<T>(PropertyName propertyName);

        /// <summary>
        /// Gives the named property a new value in the grid; nothing while the property is absent.
        /// </summary>
        void SetPropertyValue(PropertyName propertyName, object value);

        /// <summary>
        /// The named property, if the object has it (the configuration tabs' validators read it).
        /// </summary>
        DynamicData.Kernel.Optional<PropertyDescriptorWrapper> this[PropertyName propertyName] { get; }
    }
}
