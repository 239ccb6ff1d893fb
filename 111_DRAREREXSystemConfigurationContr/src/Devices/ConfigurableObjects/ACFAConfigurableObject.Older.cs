/*
 * Wraps an ACFA unit descriptor as a configurable object for the configuration panel, with its own
 * image key and an edit-permission flag. The constructor finds the security manager of the unit's
 * domain root and subscribes to its change event. Dispose removes that subscription before
 * disposing the base. Every security change clears the cached edit flag. After the base
 * apply-changes step completes, the editing status is refreshed.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.Utility;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel;
using System;
using System.Threading.Tasks;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class ACFAConfigurableObject : BaseUnitConfigurableObject<IACFAUnitTypeDescriptor>
    {
        
        #region Private fields
        
        private readonly IBusinessLayerProvider _blProvider;
        /// <summary>
        /// May be null when the domain has no root or the root has no security manager, so each use
        /// checks for null first.
        /// </summary>
        private readonly ISecurityManager       _securityManager;
        /// <summary>
        /// Cached edit permission where null means not yet known, which IsEditAllowed reports as
        /// allowed.
        /// </summary>
        private bool? _isEditAllowed;

        #endregion

        #region ctor

        public ACFAConfigurableObject(IBusinessLayerProvider blProvider, IACFAUnitTypeDescriptor acfaUnit)
            : base(acfaUnit, DisplayableObjectType.ACFA)
        {
            _blProvider = Framework.BaseUtils.Guard.ArgumentNotNull(blProvider, "blProvider");
            // The null-conditional operator yields null when GetRoot returns null, so a missing
            // root does not throw here.
            _securityManager = _blProvider.RootCollection.GetRoot(acfaUnit.Domain)?.SecurityManager;
            if (_securityManager != null)
            {
                _securityManager.SecurityConfigurationChanged +=
                    securityManager_SecurityConfigurationChanged;
            }
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Detaching the handler stops the security manager from keeping a reference to this object
        /// after disposal.
        /// </summary>
        public override void Dispose()
        {
            if (_securityManager != null)
            {
                _securityManager.SecurityConfigurationChanged -=
                    securityManager_SecurityConfigurationChanged;
            }
            base.Dispose();
        }

        #endregion

        #region private methods

        private void securityManager_SecurityConfigurationChanged(object sender,
            EventArgs e)
        {
            // Clearing the cache returns the permission to the unknown state until it is set
            // again.
            _isEditAllowed = null;
        }
        #endregion

        #region public properties
        
        public EDeviceConfigurationStatus DeviceConfigurationStatus
        {
            get { return EDeviceConfigurationStatus.Unknown; }
        }

        public override string ImageKeyPrefix
        {
            get { return DisplayableObjectType.ACFA.ToString() + ImageListSubKey; }
        }

        public override string ImageKey
        {
            get
            {
                // An Unknown status keeps the base key; any other status appends its name to
                // ImageKeyPrefix, which is "ACFA" followed by ImageListSubKey.
                return DeviceConfigurationStatus == EDeviceConfigurationStatus.Unknown
                    ? base.ImageKey
                    : ImageKeyPrefix + DeviceConfigurationStatus;
            }
        }

        /// <summary>
        /// Разрешено ли редактирование элемента в данный момент.
        /// </summary>
        public bool IsEditAllowed
        {
            get
            {
                if (_isEditAllowed.HasValue)
                {
                    return _isEditAllowed.Value;
                }

                return true;
            }
        }

        #endregion

        #region Overrides
        
        /// <summary>
        /// The editing status is refreshed only after the awaited base apply has finished, so it
        /// reflects the applied state.
        /// </summary>
        protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
            await base.ProcessApplyChanges(progressTracker);
            UpdateEditingStatus();
        }

        #endregion
    }
}
