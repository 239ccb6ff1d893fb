/*
 * Identifies a device driver by name and parsed version, with equality and hashing over those two
 * values only.
 */
using garvito.ngp.Common;


namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
	/// <summary>
	/// Describes device driver
	/// </summary>
	public class Driver
	{
		private string _name;
		private System.Version _version;
		private bool _embedded;

		public Driver(string name, string version, bool embedded = false)
		{
			_name = GuardBl.ArgumentNotNullOrEmpty(name, "name");
			// System.Version parses the version text, so "1.2.3" is accepted, while malformed text
			// throws before the driver is created.
			_version = new System.Version(GuardBl.ArgumentNotNullOrEmpty(version, "version"));
			_embedded = embedded;
		}

		/// <summary>
		/// Gets driver name
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Gets driver version
		/// </summary>
		public System.Version Version
		{
			get { return _version; }
		}

		public bool WorksOnDeviceHostOnly
		{
			get { return _embedded; }
		}

		public override bool Equals(object obj)
		{
			Driver d = obj as Driver;
			// The embedded flag is ignored, so two drivers that differ only in it count as equal.
			if (d is null || d.Name != this.Name || d.Version != this.Version)
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = HashCodeUtilityBl.Hash(HashCodeUtilityBl.SEED, this.Name);
			return HashCodeUtilityBl.Hash(hash, this.Version);
		}
	}
}
