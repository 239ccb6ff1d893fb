/*
 * Internal value key for a device type, made from driver name, driver version and model name.
 * Equals and GetHashCode use the same three fields, so equal keys hash alike in dictionaries.
 */
using System;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
	internal class DeviceTypeKey
	{
		private readonly string _driverName;
		private readonly Version _version;
		private readonly string _model;

		public DeviceTypeKey(Driver driver, string model) : this(driver.Name, driver.Version, model)
		{
		}

		public DeviceTypeKey(string driverName, Version driverVer, string model)
		{
			_driverName = GuardBl.ArgumentNotNullOrEmpty(driverName, "driverName");
			_version = GuardBl.ArgumentNotNull(driverVer, "driverVer");
			_model = GuardBl.ArgumentNotNullOrEmpty(model, "model");
		}

		public override bool Equals(object obj)
		{
			DeviceTypeKey otherKey = obj as DeviceTypeKey;
			if (otherKey is null)
			{
				return false;
			}
			if (base.Equals(obj))
			{
				return true;
			}

			// Reached only for a different object of the same type. Strings compare by value and
			// Version compares by its components.
			return _driverName == otherKey._driverName && _version == otherKey._version && _model == otherKey._model;
		}

		public override int GetHashCode()
		{
			int h = HashCodeUtilityBl.SEED;
			h = HashCodeUtilityBl.Hash(h, _driverName);
			h = HashCodeUtilityBl.Hash(h, _version);
			h = HashCodeUtilityBl.Hash(h, _model);
			return h;
		}

		public override string ToString()
		{
			// For example, driver "D", version 3.0 and model "M" format as "D.v3.0/M".
			return string.Format("{0}.v{1}/{2}", _driverName, _version, _model);
		}
	}
}
