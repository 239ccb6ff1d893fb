/*
 * Marks classes or properties as themeable or not. It has shared Yes and No instances, and
 * equality depends only on the flag.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.ThemeManagement
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
	public sealed class ThemeableAttribute : Attribute
	{		
		public static readonly ThemeableAttribute Yes = new ThemeableAttribute(true);
		public static readonly ThemeableAttribute No = new ThemeableAttribute(false);
		/// <summary>
		/// Default is the same instance as Yes, so IsDefaultAttribute is true for any instance
		/// created with true.
		/// </summary>
		public static readonly ThemeableAttribute Default = Yes;
		private readonly bool _themeable;

		public ThemeableAttribute(bool themeable)
		{
			_themeable = themeable;
		}

		public override bool Equals(object obj)
		{
			if (obj == this)
			{
				return true;
			}

			var other = obj as ThemeableAttribute;
			// Only the flag is compared, so two attributes constructed separately with the same
			// value are equal.
			return (other != null) && (other.Themeable == _themeable);
		}

		public override int GetHashCode()
		{
			return _themeable.GetHashCode();
		}

		public override bool IsDefaultAttribute()
		{
			return Equals(Default);
		}

		public bool Themeable
		{
			get { return _themeable; }
		}
	}
}
