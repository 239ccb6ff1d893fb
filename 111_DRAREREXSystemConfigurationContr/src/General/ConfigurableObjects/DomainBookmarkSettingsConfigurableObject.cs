/*
 * Edits domain bookmark settings through the configuration manager of the root container: maximum
 * duration, categories and, where the license allows, protection and retention. The editor is
 * filled from the manager's bookmark settings when it is created, on cancel, and when the bookmark
 * group changes. Its change handler is detached during each refill, so these refills do not mark
 * the object Changed. Saving copies the editor values back and persists them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects
{
    public class DomainBookmarkSettingsConfigurableObject : BaseGeneralSettingsConfigurableObject<IDomainBookmarkSettings>
    {
        #region Private fields

        private DomainBookmarkSettingsEditor _editor;

        #endregion Private fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DomainBookmarkSettingsConfigurableObject"/> class
        /// </summary>
        /// <param name="root">Root object of the domain container</param>
        private DomainBookmarkSettingsConfigurableObject(IRootContainer root)
            : base(root.ConfigurationManager.BookmarkSettings, StringResources.DomainBookmarkSettingsEditor_Caption,
                  DisplayableObjectType.BookmarkSettings, root.ConfigurationManager)
        {
        }

        #endregion Constructor

        #region Public methods

        public static DomainBookmarkSettingsConfigurableObject Create(IRootContainer root)
        {
            // The root is dereferenced for its configuration manager in the constructor, so it
            // must not be null.
            return new DomainBookmarkSettingsConfigurableObject(root);
        }

        public IReadOnlyList<string> GetDeletedCategoryNames()
        {
            // Gives an empty list when no editor was created or the editor reports null, so
            // callers never receive null.
            return _editor?.DeletedCategoryNames ?? Array.Empty<string>();
        }
        #endregion Public methods

        #region ExportSettingsConfigurableObject implementation

        /// <summary>
        /// Save all changes made in configurable object
        /// </summary>
        public override async Task SaveChanges()
        {
            // Editor values are copied into the manager's settings before persisting, so the save
            // includes them.
            await CallHelper.AsyncInvoke(updateSettings, true);

            ConfigurationManager.SaveBookmarkSettings(ConfigurationManager.BookmarkSettings);

            EditingStatus = EditingStatus.Unchanged;
        }

        /// <summary>
        /// Cancels all changes that were made.
        /// </summary>
        public override void CancelChanges()
        {
            // The manager reverts first, so both the business object and the editor are reset from
            // the reverted bookmark settings.
            ConfigurationManager.CancelChanges();
            UpdateBusinessObject(ConfigurationManager.BookmarkSettings);
            updateEditor();

            EditingStatus = EditingStatus.Unchanged;
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public override void Dispose()
        {
            if (_editor != null)
            {
                _editor.PropertyChanged -= editor_PropertyChanged;
            }
            base.Dispose();
        }

        #endregion ExportSettingsConfigurableObject implementation

        #region Protected methods

        /// <summary>
        /// Creates the editor.
        /// </summary>
        /// <returns>An instance of <see cref="BaseGeneralSettingsEditor"/> class.</returns>
        protected override BaseGeneralSettingsEditor CreateEditor()
        {
            _editor = new DomainBookmarkSettingsEditor();
            _editor.PropertyChanged += editor_PropertyChanged;

            return _editor;
        }

        /// <summary>
        /// Called when [configuration changed].
        /// </summary>
        /// <param name="group">The configuration settings group.</param>
        protected override void OnConfigurationChanged(BusinessLayer.Contracts.Configuration.ConfigurationSettingsGroup group)
        {
            // Only bookmark-group changes refill the editor; a refill leaves EditingStatus as it
            // was.
            if (group == BusinessLayer.Contracts.Configuration.ConfigurationSettingsGroup.Bookmark)
            {
                updateEditor();
            }
        }

        protected override void OnEditorCreated()
        {
            updateEditor();
        }

        #endregion Protected methods

        #region Private methods

        private void updateEditor()
        {
            if (_editor == null)
            {
                return;
            }

            // Detached while the editor is filled from code, so the refill does not mark the
            // object Changed.
            _editor.PropertyChanged -= editor_PropertyChanged;
            _editor.UpdateEditor(ConfigurationManager.BookmarkSettings);
            _editor.PropertyChanged += editor_PropertyChanged;
        }

        private void editor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change marks the object Changed, even when a value is later set back.
            EditingStatus = EditingStatus.Changed;
        }

        private void updateSettings()
        {
            ConfigurationManager.BookmarkSettings.MaxDurationHours = _editor.MaxDurationHours;
            ConfigurationManager.BookmarkSettings.Categories = _editor.Categories;
            // Protection and retention are written only when the license service reports storage
            // volume protection as available. Otherwise the stored values stay as they were, even
            // if the editor holds different ones.
            if (ServiceLocator.GetInstance<ILicenseTypeService>().IsStorageVolumeProtectionAvailable)
            {
                ConfigurationManager.BookmarkSettings.MandatoryProtection = _editor.MandatoryProtection;
                ConfigurationManager.BookmarkSettings.RetentionPeriodType = _editor.RetentionPeriodType;
                ConfigurationManager.BookmarkSettings.RetentionPeriod = _editor.RetentionPeriod;
            }
        }

        #endregion Private methods
    }
}
