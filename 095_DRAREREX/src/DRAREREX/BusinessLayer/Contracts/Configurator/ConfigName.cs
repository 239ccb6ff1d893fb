using System;
using garvito.ngp.Common;
using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.Contracts.Configurator
{
    /// <summary>
    /// Name of a configuration unit on the server (e.g. "hosts/pc1/DeviceIpint.3") with the type of the unit.
    /// Names compare ignoring case.
    /// </summary>
    public readonly struct ConfigName : IEquatable<ConfigName>
    {
        private readonly string _name;

        /// <summary>
        /// The type is read from the "Type.id" part of the name; a name without one has type None.
        /// </summary>
        public ConfigName(string name)
        {
            _name = name ?? string.Empty;
            UnitType = _name.Length == 0 ? UnitType.None : (UnitType)ObjectName.Parse(_name).ObjectType;
        }

        /// <summary>
        /// The unit that a change notice of the server is about.
        /// </summary>
        public ConfigName(ConfigChangedEvent changed)
        {
            _name = changed.Name ?? string.Empty;
            UnitType = (UnitType)changed.Type;
        }

        public UnitType UnitType { get; }

        public static explicit operator ConfigName(string name) => new ConfigName(name);

        public static explicit operator string(ConfigName name) => name._name ?? string.Empty;

        public bool Equals(ConfigName other) => string.Equals(_name ?? string.Empty, other._name ?? string.Empty, StringComparison.OrdinalIgnoreCase);

        public override bool Equals(object obj) => obj is ConfigName other && Equals(other);

        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(_name ?? string.Empty);

        public override string ToString() => _name ?? string.Empty;
    }
}
