/*
 * Describes a device as a root unit type in the "Device" group, with no id or name. It holds the
 * device's nodes, supported models and optional credentials, plus the names of properties to show
 * read-only or to hide.
 */
using System.Collections.Generic;
using garvito.ngp.Common;


namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
	public class DeviceType : RootUnitType
	{
		private Credentials _credentials;
		private readonly List<Model> _models = new List<Model>(1);
		private List<string> _readOnlyProperties = new List<string>();
		private List<string> _invisibleProperties = new List<string>();

		/// <summary>
		/// Gets list of device node
		/// </summary>
		public List<DeviceNodeType> DeviceNodes { get; private set; }

		/// <summary>
		/// Gets whether device has credentials configured
		/// </summary>
		public bool HasCredentials
		{
			get => _credentials is not null;
		}

		public Credentials Credentials
		{
			get => _credentials;
			protected set => _credentials = value;
		}

		public List<Model> Models
		{
			get => _models;
		}

		public DeviceType(Driver driver) : base(driver, "Device", null, null)
		{
			DeviceNodes = new List<DeviceNodeType>();
		}

		public void SetCredentials(Credentials credentials)
		{
			// A null credentials object is rejected, so this method can never clear credentials
			// once they are set.
			Credentials = GuardBl.ArgumentNotNull(credentials, "credentials");
		}

		public IEnumerable<string> ReadOnlyProperties
		{
			get => _readOnlyProperties;
		}

		internal void SetReadOnlyProperties(IEnumerable<string> propertiesForReadOnly)
		{
			// Each setter replaces the whole list rather than appending to it, so calling it twice
			// keeps only the second set of names.
			_readOnlyProperties.Clear();
			_readOnlyProperties.AddRange(propertiesForReadOnly);
		}

		public IEnumerable<string> InvisibleProperties
		{
			get => _invisibleProperties;
		}

		internal void SetInvisibleProperties(IEnumerable<string> invisibleProperties)
		{
			_invisibleProperties.Clear();
			_invisibleProperties.AddRange(invisibleProperties);
		}
	}
}
