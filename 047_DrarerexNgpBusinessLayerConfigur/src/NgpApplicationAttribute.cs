/*
 * A class attribute that records an application type name, a launcher name and a table mapping
 * version strings to data types. The params constructor reads its extra arguments as alternating
 * version/type pairs, and the three-argument form pairs "5", "14" and "17" with one type.
 */
using System;
using System.Collections.Generic;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    [AttributeUsage(AttributeTargets.Class)]
    class NgpApplicationAttribute : Attribute
    {
        private readonly string _ngpApplicationType;
        private readonly string _ngpLauncher;
        private readonly Dictionary<string, Type> _supportedVersions;

        public NgpApplicationAttribute(string ngpApplicationType, string ngpLauncher, params object[] obj)
        {
            _ngpApplicationType = ngpApplicationType;
            _ngpLauncher = ngpLauncher;

            _supportedVersions = new Dictionary<string, Type>();

            try
            {
                // i is also incremented inside the body to take the Type of each pair. An odd
                // count, a wrong-typed entry or a repeated version throws, and each such failure
                // becomes InvalidOperationException.
                for (var i = 0; i < obj.Length; i++)
                {
                    _supportedVersions.Add((string)obj[i], (Type)(obj[++i]));
                }
            }
            catch (Exception)
            {
                throw new InvalidOperationException("Incorrect constructing of attribute");
            }
        }

        public NgpApplicationAttribute(string ngpApplicationType, string ngpLauncher , Type dataType)
            : this(ngpApplicationType,ngpLauncher, new object[] {"5", dataType, "14", dataType, "17", dataType })
        {
        }

        public string NgpApplicationType { get { return _ngpApplicationType; } }
        public string NgpLauncher { get { return _ngpLauncher; } }
        public Dictionary<string, Type> SupportedVersions { get { return _supportedVersions; } }
    }
}
