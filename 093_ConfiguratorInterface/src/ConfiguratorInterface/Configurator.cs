/*
 * Declares the change-notification argument type and four attributes that attach string and
 * boolean metadata to classes, properties and fields. ConfigChangedEventArgs carries one flag that
 * is fixed at construction. The attributes hold settable values, and each constructor only fills
 * the matching fields.
 */
using System;
using System.Windows.Forms;



namespace ConfiguratorInterface
{ 
	/// <summary>
	/// Carries whether the configuration changed; the flag is read-only once the object is built.
	/// </summary>
	public class ConfigChangedEventArgs
	{
		private bool	isChanged;

		public ConfigChangedEventArgs(bool configChanged)
		{
			isChanged = configChanged;
		}

		public bool IsChanged
		{
			get
			{
				return isChanged;
			}
		}

	} 


	#region ConfiguratorFactoryAttribute
	/// <summary>
	/// AllowMultiple lets one class carry several of these, for example one per object type name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple=true)]
	public sealed class ConfiguratorFactoryAttribute : Attribute
	{
		private string		objectTypeName;

		public string ObjectTypeName {
			get { return objectTypeName; }
			set { objectTypeName = value; }
		}

		public ConfiguratorFactoryAttribute(string objectTypeName)
		{
			this.objectTypeName = objectTypeName;
		}

		/// <summary>
		/// The parameterless form leaves ObjectTypeName null until the named property is set.
		/// </summary>
		public ConfiguratorFactoryAttribute()
		{
		}
	}
	#endregion

	#region UiObjectFactoryAttribute
	[AttributeUsage(AttributeTargets.Class, AllowMultiple=true)]
	public sealed class UiObjectFactoryAttribute : Attribute
	{
		private string		objectTypeName;

		public string ObjectTypeName {
			get { return objectTypeName; }
			set { objectTypeName = value; }
		}

		public UiObjectFactoryAttribute(string objectTypeName)
		{
			this.objectTypeName = objectTypeName;
		}

		public UiObjectFactoryAttribute()
		{
		}
	}
	#endregion

	#region OfferAttribute
	/// <summary>
	/// Only one offer per class is permitted; all three strings default to empty rather than null.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple=false)]
	public sealed class OfferAttribute : Attribute
	{
		private string			name = "";
		private string			intfName = "";
		private string			intfRepo = "";

		public string Name {
			get { return name; }
			set	{ name = value;	}
		}

		public string InterfaceName {
			get { return intfName; }
			set	{ intfName = value;	}
		}

		public string InterfaceRepositoryId {
			get { return intfRepo; }
			set	{ intfRepo = value;	}
		}
	
		public OfferAttribute()
		{
		}

		public OfferAttribute(string intfRepo)
		{
			this.intfRepo = intfRepo;
		}
	}
	#endregion
	#region PropertyAttribute
	/// <summary>
	/// Applies to both properties and fields, once per member.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple=false)]
	public sealed class PropertyAttribute : Attribute
	{
		private string			name = "";
		private bool			isReference=false;
		/// <summary>
		/// A member counts as mandatory unless Mandatory is explicitly set to false.
		/// </summary>
		private bool			_isMandatory = true;
		private bool			_isWideString=false;

		public string Name {
			get { return name; }
			set { name = value; }
		}
        
		public bool IsReference {
			get { return isReference; }
			set { isReference = value; }
		}

		public bool IsWideString {
				get { return _isWideString;	}
				set { _isWideString = value; }
		}

		public bool Mandatory {
			get { return _isMandatory;	}
			set { _isMandatory = value; }
		}

		public PropertyAttribute()
		{
		}

		/// <summary>
		/// The one-argument constructors chain to the two-argument one, filling the missing value
		/// with "" or false, so PropertyAttribute("x") equals PropertyAttribute("x", false).
		/// </summary>
		public PropertyAttribute(string name) : this(name, false)
		{
		}
		public PropertyAttribute(bool isReference) : this("", isReference)
		{
		}
		public PropertyAttribute(string name, bool isReference)
		{
			this.name = name;
			this.isReference = isReference;
		}

	}
	#endregion
}
