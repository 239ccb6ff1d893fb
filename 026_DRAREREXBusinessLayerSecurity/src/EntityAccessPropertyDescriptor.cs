using System;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.BusinessLayer.Security.Converters;

namespace DRAREREX.BusinessLayer.Security
{
	/// <summary>
	/// Descriptor of Entity Access property
	/// </summary>
	public class EntityAccessPropertyDescriptor : PropertyDescriptor
	{
		#region Properties

		/// <summary>
		/// Gets security entity
		/// </summary>
		public ISecuredEntity Entity => EntityPermission.Entity;

		/// <summary>
		/// Get Entity parent identifier
		/// </summary>
		public string Parent => Entity.Parent;

		/// <summary>
		/// Gets name for display
		/// </summary>
		public override string DisplayName => Entity.DisplayIdWithName;

		/// <summary>
		/// Gets Entity type
		/// </summary>
		public DeviceType DeviceType => Entity.Type;

		/// <summary>
		/// Gets group folder settings
		/// </summary>
		public IEntityTypeDescriptor EntityTypeDescriptor { get; }

		/// <summary>
		/// Permission this descriptor reads and writes; Entity, Parent, DisplayName, DeviceType and
		/// PropertyType all derive from it, so it must not be null.
		/// </summary>
		public IEntityPermission EntityPermission { get; }

		/// <summary>
		/// Gets property type
		/// </summary>
		public override Type PropertyType => EntityPermission.Access.AccessType;

		/// <summary>
		/// Built once on first use and cached in _converter. Folders get the group folder
		/// converter, every other device type gets the enum converter bound to this descriptor.
		/// </summary>
		public override TypeConverter Converter => _converter ?? (_converter = DeviceType != DeviceType.Folder ? (TypeConverter)new EntityPermissionEnumConverter(this) : new GroupFolderEntityPermissionConverter());

		/// <summary>
		/// Component type of owner that this property contains
		/// </summary>
		public override Type ComponentType => null;

		/// <summary>
		/// Edit permissions isn't allowed
		/// </summary>
		public override bool IsReadOnly { get; }

		private TypeConverter _converter;

		#endregion

		/// <param name="entityPermission">Entity permission</param>
		/// <param name="categoryName">Number of device group</param>
		/// <param name="description">Device name with device group postfix</param>
		/// <param name="isReadOnly">True if property is readonly</param>
		/// <param name="entityTypeDescriptor">Entity type descriptor</param>
		public EntityAccessPropertyDescriptor(IEntityPermission entityPermission, string categoryName, string description, bool isReadOnly, IEntityTypeDescriptor entityTypeDescriptor = null)
			: base(entityPermission.EntityName, null)
		{
			EntityPermission = entityPermission;
			IsReadOnly = isReadOnly;
			EntityTypeDescriptor = entityTypeDescriptor;
			// Category groups the row under its device group in the grid; description carries the
			// device name text passed in.
			AttributeArray = new Attribute[]
			{
				new CategoryAttribute(categoryName),
				new DescriptionAttribute(description)
			};
		}

		public override bool CanResetValue(object component) => false;

		public override void ResetValue(object component)
		{
		}

		public override bool ShouldSerializeValue(object component) => false;

		/// <inheritdoc/>
		public override object GetValue(object component) => EntityTypeDescriptor ?? EntityPermission.Access.AccessValue;

		/// <inheritdoc/>
		public override void SetValue(object component, object value) => EntityPermission.Access.AccessValue = value;
	}
}
