/*
 * Detector is an Entity Framework complex type in the EFOccupancy model that carries a detector's
 * Id and Name and exposes them through ISourceDescriptor. As a ComplexObject it has no key of its
 * own, and each setter reports its change through ReportPropertyChanging and ReportPropertyChanged
 * so that the enclosing entity can track the edit. Both stored strings are declared non-nullable
 * and reject null when assigned.
 */
namespace DRAREREX.Intellect.Analytics.DataSource
{
    using System;
    using System.Runtime.Serialization;
    using System.Data.Objects.DataClasses;
    using DRAREREX.Intellect.Analytics.Contract;

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmComplexTypeAttribute(NamespaceName="EFOccupancy", Name="Detector")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Detector : global::System.Data.Objects.DataClasses.ComplexObject, ISourceDescriptor
    {
        /// <summary>
        /// Создать новый объект "Detector".
        /// </summary>
        /// <param name="id">Исходное значение свойства "Id".</param>
        /// <param name="name">Исходное значение свойства "Name".</param>
        public static Detector CreateDetector(global::System.String id, global::System.String name)
        {
            // The initializer runs the Id and Name setters, so a null id or name throws from
            // SetValidValue before any object is returned; an empty string is accepted.
            return new Detector()
            {
                Id = id,
                Name = name,
            };
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.String Id
        {
            get
            {
                return _Id;
            }
            set
            {
                this.ReportPropertyChanging("Id");
                // Passing false marks the value as non-nullable, so null throws a
                // ConstraintException. The changing notice above has already been raised, but _Id
                // keeps its old value.
                _Id = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Id");
            }
        }
        private global::System.String _Id;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                this.ReportPropertyChanging("Name");
                // Same non-null rule as Id; the reported name must match the EDM property name
                // "Name" for tracking to link the change to it.
                _Name = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Name");
            }
        }
        private global::System.String _Name;

        public string Path
        {
            // Path has no backing field and is not a data member, so it always returns null and is
            // never stored or serialized.
            get { return null; }
        }
    }
}
