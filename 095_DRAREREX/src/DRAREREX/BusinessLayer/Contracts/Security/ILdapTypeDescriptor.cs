/*
 * Property-grid descriptor for an LDAP server entry. Attributes set each setting's localized
 * label, category (main, server, object search, additional) and validation. Beyond editing, it can
 * test the connection, run a search that returns a DataTable, and copy settings from another
 * descriptor. It publishes save requests as ChangeConfigRequest values through
 * SaveChangesRequested.
 */
using Norvivio.Bl.Security;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface ILdapTypeDescriptor : ISecurityObjectTypeDescriptor
    {
        /// <summary>
        /// Returns results as a DataTable of rows and columns rather than typed LDAP entries.
        /// </summary>
        Task<DataTable> TrySearchLdapAsync();

        Task TestConnectionAsync();

        ILdap Ldap { get; }

        IObservable<ChangeConfigRequest> SaveChangesRequested { get; }

        /// <summary>
        /// Pairs a string with each SearchMode value, giving the choices for the SearchMode
        /// setting.
        /// </summary>
        IList<Pair<string, LDAPServer.Types.SearchMode>> SearchModeValues { get; }

        void CopyProperties(ILdapTypeDescriptor sourceDescriptor);

        /// <summary>
        /// Hides the inherited Name so it shows read-only and without the base's maximum-length
        /// rule. It keeps the required rule and the pattern of word characters, whitespace,
        /// hyphens, square brackets and parentheses.
        /// </summary>
        [LocalizableDisplayName("PropertyName_Name")]
        [Category("PropertyCategory_Main")]
        [ReadOnly(true)]
        [UpdateSourceTrigger(EUpdateSourceTrigger.PropertyChanged)]
        [Validation(ValidationExpression = @"[\a\s\w\-\[\]()]+", ValidationMessage = "InvalidNamed", ControlValidationRequired = true)]
        [RequiredRule(MessageToken = "NameMustBeSpecified")]
        new string Name { get; set; }

        /// <summary>
        /// Must be a valid host name or IP address, must be present, and may be no longer than
        /// Defs.MaxHostNameLength.
        /// </summary>
        [LocalizableDisplayName("PropertyName_ServerName")]
        [Description("PropertyDescription_ServerName")]
        [Category("PropertyCategory_Server")]
        [UpdateSourceTrigger(EUpdateSourceTrigger.PropertyChanged)]
        [Validation(HostnameOrIp = true, ValidationMessage = "HostnameOrIpIsIncorrect", ControlValidationRequired = true)]
        [RequiredRule(ObjectValidationRequired = true, MessageToken = "HostnameOrIpIsIncorrect")]
        [MaxLengthRule(ObjectValidationRequired = true, MessageToken = "MaxLengthRule", MaxLength = Defs.MaxHostNameLength)]
        string ServerName { get; set; }

        /// <summary>
        /// The pattern accepts up to four digits, or five digits starting with 1 to 5, such as 389
        /// or 10636. The range rule separately bounds the value to 0 through 65535.
        /// </summary>
        [LocalizableDisplayName("PropertyName_Port")]
        [Description("PropertyDescription_Port")]
        [Category("PropertyCategory_Server")]
        [Validation(ChildPropertyName = @"[a-zA-Z]", ValidationExpression = @"(^[1-5][0-9]{4}$)|(^[0-9]{1,4}$)", ValidationMessage = "IncorrectPort", ControlValidationRequired = true)]
        [RequiredRule(ObjectValidationRequired = true, MessageToken = "IncorrectPort")]
        [MaxLengthRule(ObjectValidationRequired = true, MessageToken = "MaxLengthRule", MaxLength = Defs.MaxHostNameLength)]
        [RangeRule(ObjectValidationRequired = true, Min = 0, Max = 65535, MessageToken = "IncorrectPort")]
        int Port { get; set; }

        [LocalizableDisplayName("PropertyName_BaseDn")]
        [Description("PropertyDescription_BaseDn")]
        [Category("PropertyCategory_Server")]
        [Validation(ValidationExpression = @"([\a\s-()\[\]\w]+)", ValidationMessage = "InvalidNamed", ControlValidationRequired = true)]
        string BaseDn { get; set; }

        [LocalizableDisplayName("PropertyName_Login")]
        [Description("PropertyDescription_Login")]
        [Category("PropertyCategory_Server")]
        [UpdateSourceTrigger(EUpdateSourceTrigger.PropertyChanged)]
        string Login { get; set; }

        /// <summary>
        /// Edited through PasswordEditor and marked DelayedSave with MaxPropagationTime 500.
        /// </summary>
        [DelayedSave(MaxPropagationTime = 500)]
        [LocalizableDisplayName("PropertyName_Password")]
        [Description("PropertyDescription_Password")]
        [Category("PropertyCategory_Server")]
        [Editor(typeof(PasswordEditor), typeof(System.Drawing.Design.UITypeEditor))]
        string Password { get; set; }

        [LocalizableDisplayName("PropertyName_EncryptedConnection")]
        [Description("PropertyDescription_EncryptedConnection")]
        [Category("PropertyCategory_Server")]
        bool UseSsl { get; set; }

        /// <summary>
        /// Read-only in the grid. SerializableValuePairTypeConverter is applied to convert the mode
        /// for display.
        /// </summary>
        [ReadOnly(true)]
        [LocalizableDisplayName("PropertyName_ObjectSearchMode")]
        [Description("PropertyDescription_ObjectSearchMode")]
        [Category("PropertyCategory_ObjectsSearch")]
        [TypeConverter(typeof(SerializableValuePairTypeConverter))]
        LDAPServer.Types.SearchMode SearchMode { get; set; }

        [LocalizableDisplayName("PropertyName_Filter")]
        [Description("PropertyDescription_Filter")]
        [Category("PropertyCategory_ObjectsSearch")]
        string SearchFilter { get; set; }

        [LocalizableDisplayName("PropertyName_GroupSearchFilter")]
        [Description("PropertyDescription_GroupSearchFilter")]
        [Category("PropertyCategory_ObjectsSearch")]
        string GroupSearchFilter { get; set; }

        [LocalizableDisplayName("PropertyName_UserNameAttribute")]
        [Description("PropertyDescription_UserNameAttribute")]
        [Category("PropertyCategory_ObjectsSearch")]
        string UserNameAttribute { get; set; }

        [LocalizableDisplayName("PropertyName_DnAttribute")]
        [Description("PropertyDescription_DnAttribute")]
        [Category("PropertyCategory_ObjectsSearch")]
        string DnAttribute { get; set; }

        /// <summary>
        /// Unlike ILdap, this list can be replaced here. It is converted as comma-separated Guids
        /// and merged with a collection operation.
        /// </summary>
        [Merge(Operation = MergeOperation.CollectionOperation)]
        [LocalizableDisplayName("PropertyName_BindNewUserTo")]
        [Description("PropertyDescription_BindNewUserTo")]
        [Category("PropertyCategory_Additionally")]
        [TypeConverter(typeof(CommaSeparatedGuidListTypeConverter))]
        IReadOnlyCollection<Guid> RolesAssignmentsForNewUsers { get; set; }

        /// <summary>
        /// Hidden from the grid, but still merged as a collection.
        /// </summary>
        [Merge(Operation = MergeOperation.CollectionOperation)]
        [Browsable(false)]
        IList<LDAPServer.Types.Group> Groups { get; set; }
    }
}
