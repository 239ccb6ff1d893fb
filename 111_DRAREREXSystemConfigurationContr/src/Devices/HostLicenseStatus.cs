/*
 * Holds a host's license service status, a validity flag and a display text, and compares
 * instances by value: two are equal when all three fields match. The hash combines the same three
 * fields, so it agrees with Equals.
 */
using System;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.License;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
    public class HostLicenseStatus : IEquatable<HostLicenseStatus>
    {
        public LicenseServiceStatus Status { get; set; }
        public bool IsValid { get; set; }
        public string StatusText { get; set;  }

        public bool Equals(HostLicenseStatus other)
        {
            return Status == other.Status && IsValid == other.IsValid && StatusText == other.StatusText;
        }

        public override bool Equals(object other)
        {
            var otherStatus = other as HostLicenseStatus;
            return otherStatus != null && Equals(otherStatus);
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(Status, IsValid, StatusText);
        }
    }
}
