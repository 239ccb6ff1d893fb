/*
 * Shows one FeatureAccess flag as a true/false property in a property grid. The shown value is
 * kept in _currentValue. Setting it sets or clears only this flag in the shared
 * FeaturePermission.Access mask, so descriptors built for different flags over one permission
 * combine into one mask. The category is chosen once, from the flag value, when the descriptor is
 * built.
 */
using System;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.Security
{
	/// <summary>
	/// Represents data type descriptor which describes access to feature.
	/// Determines value, which has this property.
	/// </summary>
	public sealed class FeatureAccessPropertyDescriptor : PropertyDescriptor
	{
		/// <summary>
		/// The logger instance.
		/// </summary>
		static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<FeatureAccessPropertyDescriptor>();

		/// <summary>
		/// Feature permission.
		/// </summary>
		public IFeaturePermission FeaturePermission { get; }

		/// <summary>
		/// Feature access.
		/// </summary>
		readonly FeatureAccess _featureAccess;

		/// <summary>
		/// Current Feature access value.
		/// </summary>
		bool _currentValue;

		/// <summary>
		/// Can value be edited.
		/// </summary>
		readonly bool _isReadOnly;

		/// <summary>
		/// Display name and description are resolved once, from the flag's enum metadata, in the
		/// constructor.
		/// </summary>
		public override string DisplayName { get; }

		public override string Description { get; }

		public override Type PropertyType => typeof(bool);

		public override Type ComponentType => null;

		public override bool IsReadOnly => _isReadOnly;

		public FeatureAccessPropertyDescriptor(IFeaturePermission featurePermission, FeatureAccess featureAccess, bool currentValue, bool isReadOnly)
			: base(featureAccess.ToString(), null)
		{
			FeaturePermission = featurePermission;
			_featureAccess = featureAccess;
			_currentValue = currentValue;
			_isReadOnly = isReadOnly;
			// This needs _featureAccess, so it must stay after the field assignment above.
			AttributeArray = new Attribute[] { getCategoryAttribute() };
			DisplayName = _featureAccess.GetEnumDisplayName();
			Description = _featureAccess.GetDescription();
		}

		public override bool CanResetValue(object component) => false;

		public override void ResetValue(object component)
		{
		}

		public override bool ShouldSerializeValue(object component) => false;

		public override object GetValue(object component) => _currentValue;

		public override void SetValue(object component, object value)
		{
			// A read-only descriptor logs and ignores the change, leaving both the mask and the
			// shown value as they were.
			if (_isReadOnly)
			{
				Log.Error("Set value when property is read only.");
				return;
			}

			bool newValue = (bool)value;

			// Only this bit changes: with Access 0x6 and this flag 0x2, false gives 0x4 and true
			// gives 0x6 again.
			if (newValue)
				FeaturePermission.Access |= _featureAccess;
			else
				FeaturePermission.Access &= ~_featureAccess;

			// Updated after the mask so that GetValue matches the mask.
			_currentValue = newValue;
		}

		/// <summary>
		/// Maps each handled single flag to one of three category labels.
		/// </summary>
		private Attribute getCategoryAttribute()
		{
			string name;

			switch (_featureAccess)
			{
				case (FeatureAccess)0x00000080:
				case (FeatureAccess)0x40000000:
					name = StringResources.FeatureAccessPropertyDescriptor_CategoryTabPermissions;
					break;

				case (FeatureAccess)0x00000002:
				case (FeatureAccess)0x00000004:
				case (FeatureAccess)0x00000008:
				case (FeatureAccess)0x00000100:
				case (FeatureAccess)0x00000400:
				case (FeatureAccess)0x00040000:
				case (FeatureAccess)0x00800000:
					name = StringResources.FeatureAccessPropertyDescriptor_CategorySettingsPermissions;
					break;

				case (FeatureAccess)0x00000020:
				case (FeatureAccess)0x00000040:
				case (FeatureAccess)0x00000800:
				case (FeatureAccess)0x00001000:
				case (FeatureAccess)0x00002000:
				case (FeatureAccess)0x00008000:
				case (FeatureAccess)0x00010000:
				case (FeatureAccess)0x00020000:
				case (FeatureAccess)0x00080000:
				case (FeatureAccess)0x00200000:
				case (FeatureAccess)0x00400000:
				case (FeatureAccess)0x01000000:
				case (FeatureAccess)0x02000000:
				case (FeatureAccess)0x04000000:
				case (FeatureAccess)0x08000000:
				case (FeatureAccess)0x10000000:
				// The top bit, written with unchecked because int.MinValue is cast to the enum.
				case unchecked((FeatureAccess)int.MinValue):
					name = StringResources.FeatureAccessPropertyDescriptor_CategoryFunctionsPermissions;
					break;

				// Any other value, including zero or a combination of flags, goes to
				// Guard.ThrowValueNotSupported; the null return follows that call.
				default:
					Guard.ThrowValueNotSupported(_featureAccess, nameof(_featureAccess));
					return null;
			}

			return new CategoryAttribute(name);
		}
	}
}
