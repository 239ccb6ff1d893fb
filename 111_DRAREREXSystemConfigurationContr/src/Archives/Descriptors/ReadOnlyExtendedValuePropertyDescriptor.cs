/*
 * Extends a value property descriptor with a read-only flag that can be fixed at construction or
 * later through SetReadOnly.
 */
using System;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors{
	public class ReadOnlyExtendedValuePropertyDescriptor : ValuePropertyDescriptor
	{
		private bool? _isReadOnly;

		public ReadOnlyExtendedValuePropertyDescriptor(string name, object value, bool? isReadonly = null)
				: this(name, value, null, isReadonly)
		{
		}

		public ReadOnlyExtendedValuePropertyDescriptor(string name, object value, Attribute[] attributes, bool? isReadonly = null)
				: base(name, value, attributes)
		{
			_isReadOnly = isReadonly;
		}

		public override bool IsReadOnly
		{
			get
			{
				// A null flag defers to the base descriptor; once SetReadOnly runs, the flag is no
				// longer null and the base value is not consulted again.
				if (_isReadOnly != null)
				{
					return (bool)_isReadOnly;
				}

				return base.IsReadOnly;
			}
		}

		public void SetReadOnly(bool isReadOnly)
		{
			_isReadOnly = isReadOnly;
		}
	}
}
