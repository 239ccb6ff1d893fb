/*
 * Property-grid descriptor over one LDAP synchronization entry. It shows the server, period and
 * enabled flag with localized labels, and publishes save requests as ChangeConfigRequest values.
 */
using Norvivio.Bl.Security;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface ILdapSynchronizationTypeDescriptor : ISecurityObjectTypeDescriptor
    {
        ILdapSynchronization LdapSynchronization { get; }

        IObservable<ChangeConfigRequest> SaveChangesRequested { get; }

        [LocalizableDisplayName("PropertyName_ServerName")]
        [Description("PropertyDescription_ServerName")]
        [Category("PropertyCategory_LDAP_Synchronization")]
        [ReadOnly(false)]
        string ServerName { get; set; }

        /// <summary>
        /// Shown read-only. The pattern's alternatives cover 1 to 9, 10 to 59 and 60 to 65; for
        /// example, 45 matches the middle alternative.
        /// </summary>
        [ReadOnly(true)]
        [LocalizableDisplayName("PropertyName_Periodicity")]
        [Description("PropertyDescription_Periodicity")]
        [Category("PropertyCategory_LDAP_Synchronization")]
        [UpdateSourceTrigger(EUpdateSourceTrigger.PropertyChanged)]
        [Validation(ValidationExpression = @"(6[0-5])|([1-5]\d)|([1-9])", ValidationMessage = "WrongIntDataEntered", ControlValidationRequired = true)]
        int PeriodMinutes { get; set; }

        [ReadOnly(false)]
        [Browsable(true)]
        [LocalizableDisplayName("PropertyName_Synchronize")]
        [Description("PropertyDescription_Synchronize")]
        [Category("PropertyCategory_LDAP_Synchronization")]
        bool Enabled { get; set; }
    }
}
