using Norvivio.Bl.Security;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    /// <summary>
    /// Common grid descriptor for users, roles and directory servers; equality is defined per
    /// descriptor.
    /// </summary>
    public interface ISecurityObjectTypeDescriptor : IBaseObjectDescriptor, IEquatable<ISecurityObjectTypeDescriptor>
    {
        Guid Sid { get; }

        string Uid { get; }

        /// <summary>
        /// Name is required, up to Defs.MaxNameLength characters of word characters, spaces,
        /// hyphens, brackets and parentheses.
        /// </summary>
        [LocalizableDisplayName("PropertyName_Name")]
        [Category("PropertyCategory_Main")]
        [ReadOnly(false)]
        [RequiredRule(MessageToken = "NameMustBeSpecified")]
        [MaxLengthRule(MessageToken = "MaxLengthRule", MaxLength = Defs.MaxNameLength)]
        [UpdateSourceTrigger(EUpdateSourceTrigger.PropertyChanged)]
        [Validation(ValidationExpression = @"[\a\s\w\-\[\]()]+", ValidationMessage = "InvalidNamed", ControlValidationRequired = true)]
        string Name { get; set; }

        [LocalizableDisplayName("PropertyName_Domain")]
        [Category("PropertyCategory_Main")]
        [ReadOnly(true)]
        [UpdateSourceTrigger(EUpdateSourceTrigger.PropertyChanged)]
        string Domain { get; }

        ISecurityManager SecurityManager { get; }

        /// <summary>
        /// Save sends the edited values through the descriptor's save stream.
        /// </summary>
        void Save();

        /// <summary>
        /// Emits IsRemoving's new value each time it changes (the permissions tree then checks the others' names again).
        /// </summary>
        IObservable<bool> Removing { get; }

        /// <summary>
        /// Runs the descriptor's validators again over every property.
        /// </summary>
        void Validate();
    }
}
