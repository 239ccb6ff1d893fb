/*
 * Builds the property-grid view of a role's archive permissions. It shows one extra row for the
 * default archive access, followed by the per-entity rows for archive devices. `CreateProperties`
 * adds the default row before the base rows are built, and `Filter` keeps only entity rows whose
 * `DeviceType` is `Archive`. The default comes from `getDefaultArchiveAccess`: a value stored
 * through the setter takes precedence over the role's global default, and unrestricted roles get
 * full access. `Update` drops the stored value, and `ResetProperties` rebuilds the default row
 * from that same method.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Security.Converters;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using Norvivio.Bl.Security;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.BusinessLayer.Security
{
    public sealed class ArchiveEntitiesTypeDescriptor : BaseEntityTypeDescriptor
    {
        /// <summary>
        /// Null means no override, so the role's `GlobalPermissions.DefaultArchiveAccess` is used
        /// instead.
        /// </summary>
        private EArchiveAccess? _defaultArchiveAccess;

        public ArchiveEntitiesTypeDescriptor(IRole role, bool isReadOnly)
            : base(false, role, isReadOnly)
        {
        }

        public EArchiveAccess DefaultArchiveAccess
        {
            get
            {
                // Reads the value currently held by the grid row and maps it back to
                // `EArchiveAccess`; it never reads `_defaultArchiveAccess`.
                return PermissionFactory.Instance.GetArchiveAccess(GetPropertyValue<ArchiveAccess>(PropertyName.DefaultArchiveAccess));
            }
            // Only stores the value; the row shows it the next time the row is created or reset.
            set { _defaultArchiveAccess = value; }
        }


        public override void Update(object wrappedObject)
        {
            // Cleared before `base.Update`, so a newly wrapped object starts from the role's
            // global default rather than from an override set earlier.
            _defaultArchiveAccess = null;
            base.Update(wrappedObject);
        }

        public override void ResetProperties()
        {
            // Before the rows are built, or after disposal, there is nothing to reset.
            if (!IsPropertyCollectionInitialized || IsDisposed)
            {
                return;
            }

            // The `finally` keeps `BeginUpdate` and `EndUpdate` paired even if a reset step
            // throws.
            BeginUpdate();
            try
            {
                resetDefaultArchiveAccessProperty();

                base.ResetProperties();
            }
            finally
            {
                EndUpdate();
            }
        }

        private void resetDefaultArchiveAccessProperty()
        {
            ResetDefaultAccessProperty(PropertyName.DefaultArchiveAccess, getDefaultArchiveAccess);
        }

        private ArchiveAccess getDefaultArchiveAccess()
        {
            // An unrestricted role always yields `FullAccess`, and any override is ignored.
            // Otherwise an override of null falls back to the global default, so override null and
            // global X give X.
            if (!Role.IsUnrestricted)
            {
                return PermissionFactory.Instance.GetArchiveAccess(_defaultArchiveAccess ?? Role.GlobalPermissions.DefaultArchiveAccess);
            }

            return ArchiveAccess.FullAccess;
        }

        protected override bool Filter(EntityAccessPropertyDescriptor property)
        {
            return property.DeviceType == DeviceType.Archive;
        }

        protected override void CreateProperties(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            // Added to the cache before `base.CreateProperties` runs.
            cache.Edit(updater => { AddObjectProperty(updater, createDefaultArchiveAccessProperty()); });
            base.CreateProperties(cache);
        }

        private System.ComponentModel.PropertyDescriptor createDefaultArchiveAccessProperty()
        {
            var attributes = new Attribute[]
            {
                new System.ComponentModel.DisplayNameAttribute(nameof(StringResources.EntityPermissions_DisplayNameDefaultArchiveAccess)),
                new System.ComponentModel.CategoryAttribute(nameof(StringResources.EntityPermissions_CategoryDefaultObjectPermissions)),
                new System.ComponentModel.TypeConverterAttribute(typeof(DefaultEntityPermissionConverter))
            };

            return ValuePropertyDescriptor.Create(PropertyName.DefaultArchiveAccess, getDefaultArchiveAccess(), attributes, Role.IsUnrestricted);
        }
    }
}
