/*
 * Carries the SecurityChange reason for a security configuration change.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
	public class SecurityConfigurationChangedEventArgs : EventArgs
    {
        public SecurityChange Reason { get; set; }
    }
}
