/*
 * Describes a device model by vendor, name and firmware, with an obsolete flag and a list of
 * source references. Models sort by vendor, then name, then firmware. The flag and the references
 * play no part in the ordering.
 */
using System;
using System.Collections.Generic;
using garvito.ngp.Common;


namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    public class Model : IComparable<Model>
    {
        private string _vendor;
        private string _name;
        private string _firmware;
        private bool _obsolete;

        public Model(string vendor, string name, string firmware, bool obsolete)
        {
            _vendor = GuardBl.ArgumentNotNullOrEmpty(vendor, "vendor");
            _name = GuardBl.ArgumentNotNullOrEmpty(name, "name");
            // Firmware may be empty, unlike vendor and name, which must be non-empty.
            _firmware = GuardBl.ArgumentNotNull(firmware, "firmware");

            _obsolete = obsolete;
            SourceRefList = new List<string>();
        }

        public string Vendor
        {
            get { return _vendor; }
        }

        public string Name
        {
            get { return _name; }
        }

        public string Firmware
        {
            get { return _firmware; }
        }

        public bool IsObsolete
        {
            get { return _obsolete; }
        }

        public int CompareTo(Model other)
        {
            // string.CompareTo uses current-culture rules, so this order can differ from ordinal
            // order. Ties fall through to the next field.
            int c = _vendor.CompareTo(other._vendor);
            if (c != 0)
            {
                return c;
            }
            c = _name.CompareTo(other._name);
            if (c != 0)
            {
                return c;
            }

            return _firmware.CompareTo(other._firmware);
        }

        public List<string> SourceRefList { get; set; }
    }
}
