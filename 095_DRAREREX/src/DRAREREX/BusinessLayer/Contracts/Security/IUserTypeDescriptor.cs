/*
 * Property-grid descriptor for a user. It shows the LDAP server, LDAP login and DN, and the
 * must-change-password flag. It tracks role membership as Guids with a change-set stream and
 * publishes save requests as ChangeConfigRequest values.
 */
using Norvivio.Bl.Security;
using DynamicData;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface IUserTypeDescriptor : ISecurityObjectTypeDescriptor
    {
        IUser User { get; }

        /// <summary>
        /// Choices are listed by LDAPServer.FriendlyName and converted through
        /// SecurityObjectTypeConverter of ILdap.
        /// </summary>
        [LocalizableDisplayName("LDAP_Server")]
        [Description("LDAP_Server_Description")]
        [Category("PropertyCategory_Main")]
        [ReadOnly(false)]
        [TypeConverter(typeof(SecurityObjectTypeConverter<ILdap>))]
        [ValueList(typeof(Norvivio.Bl.Security.LDAPServer), MemberName = nameof(Norvivio.Bl.Security.LDAPServer.FriendlyName), MemberType = typeof(string))]
        ILdap Ldap { get; }

        /// <summary>
        /// The pattern rejects backslash, slash, double quote, square brackets, colon, semicolon,
        /// pipe, equals, comma, plus, asterisk, at sign, question mark and angle brackets. The
        /// login is required and limited to Defs.MaxLoginLength.
        /// </summary>
        [ReadOnly(false)]
        [LocalizableDisplayName("PropertyName_LdapLogin")]
        [Description("PropertyDescription_LdapLogin")]
        [Category("PropertyCategory_Main")]
        [UpdateSourceTrigger(EUpdateSourceTrigger.PropertyChanged)]
        [Validation(ValidationExpression = @"[^\\/""[\]:;|=,+*@?<>]+", ValidationMessage = "UserNameMustNotContainSpecialChars", ControlValidationRequired = true)]
        [RequiredRule(ObjectValidationRequired = true, MessageToken = "LoginMustBeSpecified")]
        [MaxLengthRule(ObjectValidationRequired = true, MessageToken = "MaxLengthRule", MaxLength = Defs.MaxLoginLength)]
        new string LdapLogin { get; }

        /// <summary>
        /// Same rules as LdapLogin, except that equals signs and commas are allowed, so a DN such
        /// as CN=user,DC=example passes.
        /// </summary>
        [ReadOnly(false)]
        [Browsable(true)]
        [LocalizableDisplayName("PropertyName_LdapDn")]
        [Description("PropertyDescription_LdapDn")]
        [Category("PropertyCategory_Main")]
        [UpdateSourceTrigger(EUpdateSourceTrigger.PropertyChanged)]
        [Validation(ValidationExpression = @"[^\\/""[\]:;|+*@?<>]+", ValidationMessage = "UserNameMustNotContainSpecialChars", ControlValidationRequired = true)]
        [RequiredRule(ObjectValidationRequired = true, MessageToken = "LoginMustBeSpecified")]
        [MaxLengthRule(ObjectValidationRequired = true, MessageToken = "MaxLengthRule", MaxLength = Defs.MaxLoginLength)]
        new string LdapDn { get; }

        [LocalizableDisplayName("PropertyName_MastChangePassword")]
        [Description("PropertyDescription_MastChangePassword")]
        [Category("PropertyCategory_Main")]
        [DefaultValue(false)]
        [UpdateSourceTrigger(EUpdateSourceTrigger.PropertyChanged)]
        bool MustChangePassword { get; }

        /// <summary>
        /// Changed through AddRole and RemoveRole. RolesChanged streams the changes as DynamicData
        /// change sets.
        /// </summary>
        IReadOnlyCollection<Guid> Roles { get; }

        IObservable<IChangeSet<Guid>> RolesChanged { get; }

        IObservable<ChangeConfigRequest> SaveChangesRequested { get; }

        TypeConverter RoleTypeConverter { get; }

        void AddRole(Guid roleId);

        void RemoveRole(Guid roleId);
    }
}
