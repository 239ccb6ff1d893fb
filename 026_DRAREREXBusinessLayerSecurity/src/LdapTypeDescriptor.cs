/*
 * Shows one directory server configuration (an ILdap object) in a property grid as typed,
 * localized properties, and turns edits into configuration change requests. Each property goes
 * through GetPropertyValue and SetPropertyValue, keyed by PropertyName. CreateProperties builds
 * the grid entries from the wrapped object's browsable properties. The connection test and the
 * trial search build an LdapServiceFactory from the current values, which may not be saved yet.
 * They first probe for the newer service calls and fall back when the server reports a call as
 * unimplemented. Save packs the values into an LDAPServer message and publishes a
 * ChangeConfigRequest on SaveChangesRequested. CopyProperties moves settings from one descriptor
 * to another.
 */
using Norvivio.Bl.Security;
using DynamicData;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using static Norvivio.Bl.Security.LDAPServer.Types;
using RangeAttribute = System.ComponentModel.DataAnnotations.RangeAttribute;

namespace DRAREREX.BusinessLayer.Security
{
    #region LdapTypeDescriptor

    public sealed class LdapTypeDescriptor : SecurityObjectTypeDescriptor<ILdap>, ILdapTypeDescriptor
    {
        #region fields

        /// <summary>
        /// Rx subject behind SaveChangesRequested, and Save is the only code here that publishes to
        /// it. A Subject keeps no history, so a request published before anyone subscribes is lost.
        /// </summary>
        private readonly Subject<ChangeConfigRequest> _saveChangesRequests = new Subject<ChangeConfigRequest>();

        #endregion
        #region constructor

        /// <summary>
        /// When isReadOnly is set, every grid entry is locked. When it is not set, Name stays
        /// editable even where the wrapped object marks it read-only; see CreateProperties.
        /// </summary>
        public LdapTypeDescriptor(bool isCreating, ILdap ldap, bool isReadOnly, ISecurityManager securityManager) :
            base(isCreating, ldap, isReadOnly, securityManager)
        { }

        #endregion
        #region public properties

        public ILdap Ldap
        {
            get { return SecurityObject; }
        }

        public IObservable<ChangeConfigRequest> SaveChangesRequested
        {
            get { return _saveChangesRequests; }
        }

        #endregion
        #region public methods

        /// <summary>
        /// base.Update swaps in the new wrapped object and clears IsCreating, so later saves treat
        /// the server as existing. ResetProperties runs after the swap so that it sees the new
        /// object.
        /// </summary>
        public override void Update(object wrappedObject)
        {
            base.Update(wrappedObject);
            ResetProperties();
        }

        #endregion

        #region protected methods

        /// <summary>
        /// The whole fill runs inside one SourceCache.Edit, so cache subscribers get a single
        /// batched change set rather than one per property. Only after that batch is committed does
        /// it signal that the properties are initialized.
        /// </summary>
        protected override void CreateProperties(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            cache.Edit(
                updater =>
                {
                    foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(Ldap))
                    {
                        // When a property has no BrowsableAttribute, the AttributeCollection
                        // indexer returns the attribute's default, which is Yes. So only
                        // properties explicitly marked Browsable(false) are skipped.
                        if (pd.Attributes[typeof(BrowsableAttribute)].Equals(BrowsableAttribute.Yes))
                        {
                            // Name property can be modified for existent object
                            bool readOnly = (PropertyName)pd.Name == PropertyName.Name
                                ? IsReadOnly
                                : IsReadOnly || pd.IsReadOnly;
                            // The value is read from Ldap once, here, and handed to the
                            // ValuePropertyDescriptor together with the read-only flag computed
                            // above.
                            AddObjectProperty(updater,
                                new ValuePropertyDescriptor(pd, pd.GetValue(Ldap), readOnly));
                        }
                    }
                });
            RaisePropertiesInitialized();
        }

        #endregion

        #region properties

        /// <summary>
        /// Save copies Name into FriendlyName, but CopyProperties does not copy it, so a copy
        /// target keeps its own Name.
        /// </summary>
        [LocalizableDisplayName(nameof(StringResources.EntityServerName_DisplayName), typeof(StringResources))]
        [LocalizableDescription(nameof(StringResources.EntityServerName_Description), typeof(StringResources))]
        [LocalizableCategory(nameof(StringResources.EntityCategory_Settings), typeof(StringResources))]
        [DisplayOrder(1)]
        public string Name
        {
            get { return GetPropertyValue<string>(PropertyName.Name); }
            set { SetPropertyValue(PropertyName.Name, value); }
        }

        [LocalizableDisplayName(nameof(StringResources.EntityLdapServerName_DisplayName), typeof(StringResources))]
        [LocalizableDescription(nameof(StringResources.EntityLdapServerName_Description), typeof(StringResources))]
        [LocalizableCategory(nameof(StringResources.EntityCategory_MainSettings), typeof(StringResources))]
        [DisplayOrder(0)]
        [Required]
        [EditorFactory(typeof(FactoryWPFControl), typeof(StringTypeEditor))]
        public string ServerName
        {
            get { return GetPropertyValue<string>(PropertyName.ServerName); }
            set { SetPropertyValue(PropertyName.ServerName, value); }
        }

        /// <summary>
        /// The Range attribute allows 0 up to int.MaxValue. The value goes unchanged into
        /// LDAPServer.Port on save and into LdapServiceFactory for tests.
        /// </summary>
        [LocalizableDisplayName(nameof(StringResources.EntityLdapServerPort_DisplayName), typeof(StringResources))]
        [LocalizableDescription(nameof(StringResources.EntityLdapServerPort_Description), typeof(StringResources))]
        [LocalizableCategory(nameof(StringResources.EntityCategory_MainSettings), typeof(StringResources))]
        [DisplayOrder(1)]
        [Required]
        [Range(0, int.MaxValue)]
        [EditorFactory(typeof(FactoryWPFControl), typeof(ClassicIntTypeEditor))]
        public int Port
        {
            get { return GetPropertyValue<int>(PropertyName.Port); }
            set { SetPropertyValue(PropertyName.Port, value); }
        }

        [LocalizableDisplayName(nameof(StringResources.EntityLdapBaseDn_DisplayName), typeof(StringResources))]
        [LocalizableDescription(nameof(StringResources.EntityLdapBaseDn_Description), typeof(StringResources))]
        [LocalizableCategory(nameof(StringResources.EntityCategory_MainSettings), typeof(StringResources))]
        [DisplayOrder(2)]
        [Required]
        [EditorFactory(typeof(FactoryWPFControl), typeof(StringTypeEditor))]
        public string BaseDn
        {
            get { return GetPropertyValue<string>(PropertyName.BaseDn); }
            set { SetPropertyValue(PropertyName.BaseDn, value); }
        }

        [LocalizableDisplayName(nameof(StringResources.EntityLdapLogin_DisplayName), typeof(StringResources))]
        [LocalizableDescription(nameof(StringResources.EntityLdapLogin_Description), typeof(StringResources))]
        [LocalizableCategory(nameof(StringResources.EntityCategory_MainSettings), typeof(StringResources))]
        [DisplayOrder(3)]
        [Required]
        [EditorFactory(typeof(FactoryWPFControl), typeof(StringTypeEditor))]
        public string Login
        {
            get { return GetPropertyValue<string>(PropertyName.Login); }
            set { SetPropertyValue(PropertyName.Login, value); }
        }

        /// <summary>
        /// PasswordPropertyText only affects how the grid displays the text. Save and the test
        /// methods read the same plain string through GetPropertyValue.
        /// </summary>
        [LocalizableDisplayName(nameof(StringResources.EntityLdapPassword_DisplayName), typeof(StringResources))]
        [LocalizableDescription(nameof(StringResources.EntityLdapPassword_Description), typeof(StringResources))]
        [LocalizableCategory(nameof(StringResources.EntityCategory_MainSettings), typeof(StringResources))]
        [DisplayOrder(4)]
        [PasswordPropertyText(true)]
        [Required]
        [EditorFactory(typeof(FactoryWPFControl), typeof(StringTypeEditor))]
        public string Password
        {
            get { return GetPropertyValue<string>(PropertyName.Password); }
            set { SetPropertyValue(PropertyName.Password, value); }
        }

        /// <summary>
        /// Save reads this value as IList&lt;Guid&gt;, so a stored value must satisfy that as well
        /// as IReadOnlyCollection&lt;Guid&gt;. The Guid arrays that CopyProperties stores implement
        /// both interfaces.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizableDisplayName(nameof(StringResources.EntityLdapRoles_DisplayName), typeof(StringResources))]
        [LocalizableDescription(nameof(StringResources.EntityLdapRoles_Description), typeof(StringResources))]
        [LocalizableCategory(nameof(StringResources.EntityCategory_AdditionalSettings), typeof(StringResources))]
        [DisplayOrder(1)]
        [EditorFactory(typeof(FactoryWPFControl), typeof(MultipleReferenceTypeEditor))]
        [TypeConverter(typeof(ReferenceTypeConverter))]
        public IReadOnlyCollection<Guid> RolesAssignmentsForNewUsers
        {
            get { return GetPropertyValue<IReadOnlyCollection<Guid>>(PropertyName.RolesAssignmentsForNewUsers); }
            set { SetPropertyValue(PropertyName.RolesAssignmentsForNewUsers, value); }
        }

        [LocalizableDisplayName(nameof(StringResources.EntityLdapUseSsl_DisplayName), typeof(StringResources))]
        [LocalizableDescription(nameof(StringResources.EntityLdapUseSsl_Description), typeof(StringResources))]
        [LocalizableCategory(nameof(StringResources.EntityCategory_AdditionalSettings), typeof(StringResources))]
        [DisplayOrder(0)]
        [Required]
        [TypeConverter(typeof(YesNoBooleanConverter))]
        [EditorFactory(typeof(FactoryWPFControl), typeof(LookupTypeEditor))]
        public bool UseSsl
        {
            get { return GetPropertyValue<bool>(PropertyName.UseSsl); }
            set { SetPropertyValue(PropertyName.UseSsl, value); }
        }
        /// <summary>
        /// RefreshProperties.All makes the grid requery every property after a change. The choices
        /// come from SearchModeValues through LookupValuesPropertyName, and the mode also decides
        /// which search TrySearchLdapAsync runs.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [LocalizableDisplayName(nameof(StringResources.EntityLdapSearchMode_DisplayName), typeof(StringResources))]
        [LocalizableDescription(nameof(StringResources.EntityLdapSearchMode_Description), typeof(StringResources))]
        [LocalizableCategory(nameof(StringResources.EntityCategory_AdditionalSettings), typeof(StringResources))]
        [DisplayOrder(1)]
        [LookupValuesPropertyName(nameof(SearchModeValues))]
        [ValueLocalized]
        [Required]
        [EditorFactory(typeof(FactoryWPFControl), typeof(LookupTypeEditor))]
        public SearchMode SearchMode
        {
            get { return GetPropertyValue<SearchMode>(PropertyName.SearchMode); }
            set { SetPropertyValue(PropertyName.SearchMode, value); }
        }

        /// <summary>
        /// SearchFilter is not required, unlike UserNameAttribute and DnAttribute. All four search
        /// settings are passed unchanged to every search call below.
        /// </summary>
        [LocalizableDisplayName(nameof(StringResources.EntityLdapSearchFilter_DisplayName), typeof(StringResources))]
        [LocalizableDescription(nameof(StringResources.EntityLdapSearchFilter_Description), typeof(StringResources))]
        [LocalizableCategory(nameof(StringResources.EntityCategory_AdditionalSettings), typeof(StringResources))]
        [DisplayOrder(2)]
        [MultilineString]
        [EditorFactory(typeof(FactoryWPFControl), typeof(StringTypeEditor))]
        public string SearchFilter
        {
            get { return GetPropertyValue<string>(PropertyName.SearchFilter); }
            set { SetPropertyValue(PropertyName.SearchFilter, value); }
        }

        [LocalizableDisplayName(nameof(StringResources.EntityLdapGroupSearchFilter_DisplayName), typeof(StringResources))]
        [LocalizableDescription(nameof(StringResources.EntityLdapGroupSearchFilter_Description), typeof(StringResources))]
        [LocalizableCategory(nameof(StringResources.EntityCategory_AdditionalSettings), typeof(StringResources))]
        [DisplayOrder(3)]
        [MultilineString]
        [EditorFactory(typeof(FactoryWPFControl), typeof(StringTypeEditor))]
        public string GroupSearchFilter
        {
            get { return GetPropertyValue<string>(PropertyName.GroupSearchFilter); }
            set { SetPropertyValue(PropertyName.GroupSearchFilter, value); }
        }

        /// <summary>
        /// The value also becomes the name of the first column in the table built by
        /// createResultDataTable.
        /// </summary>
        [LocalizableDisplayName(nameof(StringResources.EntityLdapUserNameAttribute_DisplayName), typeof(StringResources))]
        [LocalizableDescription(nameof(StringResources.EntityLdapUserNameAttribute_Description), typeof(StringResources))]
        [LocalizableCategory(nameof(StringResources.EntityCategory_AdditionalSettings), typeof(StringResources))]
        [DisplayOrder(4)]
        [Required]
        [EditorFactory(typeof(FactoryWPFControl), typeof(StringTypeEditor))]
        public string UserNameAttribute
        {
            get { return GetPropertyValue<string>(PropertyName.UserNameAttribute); }
            set { SetPropertyValue(PropertyName.UserNameAttribute, value); }
        }

        [LocalizableDisplayName(nameof(StringResources.EntityLdapDnAttribute_DisplayName), typeof(StringResources))]
        [LocalizableDescription(nameof(StringResources.EntityLdapDnAttribute_Description), typeof(StringResources))]
        [LocalizableCategory(nameof(StringResources.EntityCategory_AdditionalSettings), typeof(StringResources))]
        [DisplayOrder(5)]
        [Required]
        [EditorFactory(typeof(FactoryWPFControl), typeof(StringTypeEditor))]
        public string DnAttribute
        {
            get { return GetPropertyValue<string>(PropertyName.DnAttribute); }
            set { SetPropertyValue(PropertyName.DnAttribute, value); }
        }

        /// <summary>
        /// Lookup list for the SearchMode editor, named by its LookupValuesPropertyName attribute.
        /// SearchMode.UsersAndGroups is not among the choices.
        /// </summary>
        public IList<Pair<string, SearchMode>> SearchModeValues => new[]
        {
            new Pair<string, SearchMode>(SearchMode.UsersInGroups.EnumToLocalizedString(), SearchMode.UsersInGroups),
            new Pair<string, SearchMode>(SearchMode.GroupsOnly.EnumToLocalizedString(), SearchMode.GroupsOnly),
            new Pair<string, SearchMode>(SearchMode.UsersAndUsersInGroups.EnumToLocalizedString(), SearchMode.UsersAndUsersInGroups),
            new Pair<string, SearchMode>(SearchMode.UsersOnly.EnumToLocalizedString(), SearchMode.UsersOnly)
        };

        /// <summary>
        /// Browsable(false) hides this property from the grid, and ReadOnly(false) keeps it
        /// writable. Both Save and CopyProperties copy the list as an array.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [EditorFactory(typeof(FactoryWPFControl), typeof(LdapGroupTypeEditor))]
        [Browsable(false)]
        [ReadOnly(false)]
        public IList<Group> Groups
        {
            get { return GetPropertyValue<IList<Group>>(PropertyName.Groups); }
            set { SetPropertyValue(PropertyName.Groups, value); }
        }

        #endregion

        #region Methods used by Classic Client

        /// <summary>
        /// Opens a service with the current values and disposes it once the test finishes, whether
        /// the test succeeds or throws. An Unimplemented status is logged and rethrown. Every other
        /// failure passes through without logging.
        /// </summary>
        public async Task TestConnectionAsync()
        {
            var factory = new LdapServiceFactory(ServerName, Port, Login, Password, BaseDn, UseSsl, SearchMode);
            try
            {
                using (var ldapService = factory.CreateLdapService())
                {
                    await ldapService.TestConnectionAsync().ConfigureAwait(false);
                }
            }
            catch (RpcException ex) when (ex.StatusCode == StatusCode.Unimplemented)
            {
                Log.Warn("TestLDAPConnectionRequest API call is not supported.");
                throw;
            }
        }

        /// <summary>
        /// The search probes first, then searches. If the probe fails, the mode given to the
        /// factory is remapped by adjustSearchMode, while getLdapEntriesAsync still checks the
        /// SearchMode property. Example: the probe fails with UsersAndUsersInGroups, so the factory
        /// gets GroupsOnly and the regular search runs. If the probe fails with GroupsOnly,
        /// NotImplementedException escapes before any search starts.
        /// </summary>
        public async Task<DataTable> TrySearchLdapAsync()
        {
            var (hasLdapSyncFeature, searchMode) = await determineLdapSyncFeatureAvailabilityAsync();
            var factory = new LdapServiceFactory(ServerName, Port, Login, Password, BaseDn, UseSsl, searchMode);
            var entries = await getLdapEntriesAsync(factory, hasLdapSyncFeature);
            return createResultDataTable(entries);
        }

        async Task<(bool Available, SearchMode SearchMode)> determineLdapSyncFeatureAvailabilityAsync()
        {
            var hasLdapSyncFeature = await checkLdapSyncFeatureAvailableAsync();
            var searchMode = adjustSearchMode(hasLdapSyncFeature);
            return (hasLdapSyncFeature, searchMode);
        }

        /// <summary>
        /// TestConnectionAsync doubles as the feature probe. Success gives true, and any exception
        /// at all is swallowed and gives false. As a result, a server that cannot be reached is
        /// treated the same as one that lacks the call.
        /// </summary>
        async Task<bool> checkLdapSyncFeatureAvailableAsync()
        {
            try
            {
                await TestConnectionAsync().ConfigureAwait(false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// With the feature present the configured mode is used as is. Without it, modes are mapped
        /// to the older ones, and GroupsOnly has no mapping, so it throws.
        /// </summary>
        SearchMode adjustSearchMode(bool hasLdapSyncFeature)
        {
            if (hasLdapSyncFeature) return SearchMode;
            // UsersInGroups and any value not listed fall to the default arm and stay unchanged.
            // The UsersOnly arm also maps the value to itself.
            return SearchMode switch
            {
                SearchMode.GroupsOnly => throw new NotImplementedException(),
                SearchMode.UsersAndUsersInGroups => SearchMode.GroupsOnly,
                SearchMode.UsersOnly => SearchMode.UsersOnly,
                _ => SearchMode
            };
        }

        /// <summary>
        /// Groups are requested only for GroupsOnly and only when the probe succeeded.
        /// Everything else goes through the regular search.
        /// </summary>
        async Task<IEnumerable<LdapEntry>> getLdapEntriesAsync(LdapServiceFactory factory, bool hasLdapSyncFeature)
        {
            try
            {
                // The groups call runs only when both conditions hold. A failed probe with
                // GroupsOnly never reaches this point, because adjustSearchMode has already
                // thrown.
                var entries = hasLdapSyncFeature && SearchMode == SearchMode.GroupsOnly
                    ? await tryGetLdapGroupsAsync(factory)
                    : await searchLdapAsync(factory);
                return entries;
            }
            catch (RpcException ex) when (ex.StatusCode == StatusCode.Unimplemented)
            {
                // Only an Unimplemented status switches to the legacy service. Other
                // RpcExceptions, and anything rethrown by tryGetLdapGroupsAsync, reach the caller.
                Log.Warn("SearchLDAPRequest2 API call is not supported. " +
                                    "Trying to use legacy LDAP SearchRequest");
                return await searchWithLegacyServiceAsync(factory);
            }
        }

        async Task<IEnumerable<LdapEntry>> tryGetLdapGroupsAsync(LdapServiceFactory factory)
        {
            try
            {
                using (var ldapService = factory.CreateLdapService())
                {
                    return await ldapService.GetLdapGroupsAsync(SearchFilter, GroupSearchFilter,
                        UserNameAttribute, DnAttribute);
                }
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged, so whether a fallback happens is decided by
                // the filter in getLdapEntriesAsync.
                Log.Warn("Failed to get groups, trying to search LDAP.");
                throw;
            }
        }

        async Task<IEnumerable<LdapEntry>> searchLdapAsync(LdapServiceFactory factory)
        {
            // The service is created before the using statement but is still disposed by it, after
            // the awaited search completes.
            var ldapService = factory.CreateLdapService();
            using (ldapService)
            {
                return await ldapService.SearchLdapAsync(SearchFilter, GroupSearchFilter,
                    UserNameAttribute, DnAttribute);
            }
        }

        async Task<IEnumerable<LdapEntry>> searchWithLegacyServiceAsync(LdapServiceFactory factory)
        {
            // The legacy service comes from the same factory and takes the same four search
            // arguments as the regular one.
            var legacyLdapService = factory.CreateLegacyLdapService();
            using (legacyLdapService)
            {
                return await legacyLdapService.SearchLdapAsync(SearchFilter, GroupSearchFilter,
                    UserNameAttribute, DnAttribute);
            }
        }

        DataTable createResultDataTable(IEnumerable<LdapEntry> entries)
        {
            // This is the fixed header for the second column; the first column is named after the
            // current value of UserNameAttribute. Column names in a DataTable must be unique
            // regardless of case. So if the two names match, the second Columns.Add throws
            // DuplicateNameException.
            const string dn = "Distinguished Name (DN)";
            var dataTable = new DataTable();
            dataTable.Columns.Add(UserNameAttribute, typeof(string));
            dataTable.Columns.Add(dn, typeof(string));
            // An empty sequence yields a table with both columns and no rows.
            foreach (var entry in entries)
            {
                var row = dataTable.NewRow();
                row[UserNameAttribute] = entry.Username;
                row[dn] = entry.Dn;
                dataTable.Rows.Add(row);
            }
            // The sort is set on DefaultView only, and Rows keep the order in which the service
            // returned them. Example: entries b then a give Rows b, a and DefaultView a, b.
            dataTable.DefaultView.Sort = UserNameAttribute + " asc";
            return dataTable;
        }
        #endregion

        #region Methods used by EMS

        /// <summary>
        /// Does nothing unless the source is an LdapTypeDescriptor. Each value goes through
        /// SetPropertyValue, the same call the property setters make.
        /// </summary>
        public void CopyProperties(ILdapTypeDescriptor sourceDescriptor)
        {
            if (!(sourceDescriptor is LdapTypeDescriptor source))
            {
                return;
            }

            SetPropertyValue(PropertyName.ServerName, source.ServerName);
            SetPropertyValue(PropertyName.Port, source.Port);
            SetPropertyValue(PropertyName.BaseDn, source.BaseDn);
            SetPropertyValue(PropertyName.Login, source.Login);
            SetPropertyValue(PropertyName.Password, source.Password);
            // ToArray gives this descriptor its own array, so later changes to the source's
            // collection are not seen here. The array still holds the same elements as the source.
            SetPropertyValue(PropertyName.RolesAssignmentsForNewUsers, source.RolesAssignmentsForNewUsers.ToArray());
            SetPropertyValue(PropertyName.UseSsl, source.UseSsl);
            SetPropertyValue(PropertyName.SearchMode, source.SearchMode);
            SetPropertyValue(PropertyName.SearchFilter, source.SearchFilter);
            SetPropertyValue(PropertyName.GroupSearchFilter, source.GroupSearchFilter);
            SetPropertyValue(PropertyName.UserNameAttribute, source.UserNameAttribute);
            SetPropertyValue(PropertyName.DnAttribute, source.DnAttribute);
            SetPropertyValue(PropertyName.Groups, source.Groups.ToArray());
        }

        /// <summary>
        /// Publishes at most one request. A server created and then marked for removal before any
        /// save gives an empty request, which is not sent. The Sid string identifies the server
        /// both in RemovedLdapServers and in LDAPServer.Index.
        /// </summary>
        public override void Save()
        {
            if (!this.IsModified()) return;

            var request = new ChangeConfigRequest();
            if (IsRemoving)
            {
                if (!IsCreating) request.RemovedLdapServers.Add(Sid.ToString());
            }
            else
            {
                var newLdap = new LDAPServer
                {
                    Index = Sid.ToString(),
                    FriendlyName = GetPropertyValue<string>(PropertyName.Name),
                    ServerName = GetPropertyValue<string>(PropertyName.ServerName),
                    Password = GetPropertyValue<string>(PropertyName.Password),
                    Login = GetPropertyValue<string>(PropertyName.Login),
                    BaseDn = GetPropertyValue<string>(PropertyName.BaseDn),
                    DnAttribute = GetPropertyValue<string>(PropertyName.DnAttribute),
                    UsernameAttribute = GetPropertyValue<string>(PropertyName.UserNameAttribute),
                    Port = GetPropertyValue<int>(PropertyName.Port),
                    SearchFilter = GetPropertyValue<string>(PropertyName.SearchFilter),
                    SearchMode = GetPropertyValue<SearchMode>(PropertyName.SearchMode),
                    GroupSearchFilter = GetPropertyValue<string>(PropertyName.GroupSearchFilter),
                    UseSsl = GetPropertyValue<bool>(PropertyName.UseSsl)
                };
                // Adding a sequence to a protobuf repeated field appends each element. Role Guids
                // are converted to strings, while groups are added as they are.
                newLdap.RolesAssignmentsForNewUsers.Add(
                    GetPropertyValue<IList<Guid>>(PropertyName.RolesAssignmentsForNewUsers).Select(x => x.ToString())
                        .ToArray());
                newLdap.Groups.Add(GetPropertyValue<IList<Group>>(PropertyName.Groups).Select(x => x).ToArray());
                // Update clears IsCreating, so a server that has been saved and then updated goes
                // into ModifiedLdapServers on later saves.
                if (IsCreating)
                    request.AddedLdapServers.Add(newLdap);
                else
                    request.ModifiedLdapServers.Add(newLdap);
            }

            if (!request.IsEmpty) _saveChangesRequests.OnNext(request);
        }

        #endregion
    }

    #endregion

    /// <summary>
    /// Editor of a directory server's group list, as the EditorFactory attribute of LdapTypeDescriptor.Groups names
    /// it; that property is hidden from this client's grid, which reads no such attribute.
    /// </summary>
    public class LdapGroupTypeEditor
    {
    }
}
