/*
 * Property-grid descriptor for editing the LDAP synchronization settings. It turns edits into a
 * change request instead of writing them to the wrapped object. `CreateProperties` reflects over
 * the wrapped object, skips non-browsable members and adds one value row per remaining property
 * with its current value. The typed `ServerName`, `PeriodMinutes` and `Enabled` properties read
 * and write those rows by name. `Save` packs the three row values into a `ChangeConfigRequest` and
 * publishes it on `SaveChangesRequested`, so a subscriber must carry out the actual change.
 */
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System;
using System.ComponentModel;
using System.Reactive.Subjects;
using DynamicData;
using PropertyName = DRAREREX.Framework.UI.Utility.PropertyName;

namespace DRAREREX.BusinessLayer.Security
{
    public sealed class LdapSynchronizationTypeDescriptor : SecurityObjectTypeDescriptor<ILdapSynchronization>, ILdapSynchronizationTypeDescriptor
    {
        /// <summary>
        /// A plain Rx `Subject` does not replay, so a subscriber attached after a `Save` misses
        /// requests published earlier.
        /// </summary>
        private readonly Subject<ChangeConfigRequest> _saveChangesRequests = new Subject<ChangeConfigRequest>();

        /// <summary>
        /// Wraps a fresh `LdapSynchronization` holding default values: null server, period 0,
        /// disabled.
        /// </summary>
        public LdapSynchronizationTypeDescriptor(ISecurityManager securityManager) : base(false, new LdapSynchronization(), false, securityManager)
        {
        }

        public LdapSynchronizationTypeDescriptor(ILdapSynchronization synchronization, ISecurityManager securityManager) : base(false, synchronization, false, securityManager)
        {
        }

        /// <inheritdoc />
        public ILdapSynchronization LdapSynchronization => SecurityObject;

        /// <inheritdoc />
        public string ServerName
        {
            get => GetPropertyValue<string>(nameof(ServerName));
            // The row is looked up by the `nameof` string, so renaming this property also changes
            // the row it targets.
            set => SetPropertyValue(nameof(ServerName), value);
        }

        /// <inheritdoc />
        public int PeriodMinutes
        {
            get => GetPropertyValue<int>(nameof(PeriodMinutes));
            set => SetPropertyValue(nameof(PeriodMinutes), value);
        }

        /// <inheritdoc />
        public bool Enabled
        {
            get => GetPropertyValue<bool>(nameof(Enabled));
            set => SetPropertyValue(nameof(Enabled), value);
        }

        /// <inheritdoc />
        public IObservable<ChangeConfigRequest> SaveChangesRequested => _saveChangesRequests;

        /// <inheritdoc />
        public override void Update(object wrappedObject)
        {
            base.Update(wrappedObject);

            // Runs after `base.Update`, so the rows are reset against the newly wrapped object.
            ResetProperties();
        }

        protected override void CreateProperties(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            cache.Edit(updater =>
            {
                foreach (System.ComponentModel.PropertyDescriptor propertyDescriptor in TypeDescriptor.GetProperties(LdapSynchronization))
                {
                    // The `AttributeCollection` indexer returns the default `BrowsableAttribute`
                    // when none is declared, so undecorated members count as browsable.
                    bool isNonBrowsable = propertyDescriptor.Attributes[typeof(BrowsableAttribute)].Equals(BrowsableAttribute.No);
                    if (isNonBrowsable)
                    {
                        continue;
                    }

                    // Reduces to: read-only when the descriptor is, or when the reflected property
                    // is read-only and is not `Name`. For `LdapSynchronization`, the get-only
                    // `Sid` gives a read-only row, while `Name` stays editable unless the whole
                    // descriptor is read-only.
                    var shouldMakeReadonly =
                        IsReadOnly ||
                        (propertyDescriptor.Name == PropertyName.Name ? IsReadOnly : IsReadOnly || propertyDescriptor.IsReadOnly);

                    // The value is captured once, when the row is built.
                    AddObjectProperty(updater, new ValuePropertyDescriptor(propertyDescriptor, propertyDescriptor.GetValue(LdapSynchronization), shouldMakeReadonly));
                }
            });

            // Raised after the cache edit has added all rows.
            RaisePropertiesInitialized();
        }

        public override void Save()
        {
            // Nothing is published when no row has been edited.
            if (!this.IsModified())
            {
                return;
            }

            var securityRequest = new ChangeConfigRequest();
            // All three values come from the rows, unchanged ones included, so the request carries
            // the full configuration.
            var ldapServerName = GetPropertyValue<string>(nameof(ServerName));
            var newLdapSynchronization =
                new LDAPSynchronization
                {
                    ServerName = ldapServerName,
                    PeriodMinutes = GetPropertyValue<int>(nameof(PeriodMinutes)),
                    Enabled = GetPropertyValue<bool>(nameof(Enabled))
                };

            securityRequest.ModifiedLdapSynchronization = newLdapSynchronization;
            // If `ChangeConfigRequest` still reports itself empty, nothing is published.
            if (securityRequest.IsEmpty)
            {
                return;
            }

            // `Save` neither writes to the wrapped object nor clears the modified state here.
            _saveChangesRequests.OnNext(securityRequest);
        }
    }
}
