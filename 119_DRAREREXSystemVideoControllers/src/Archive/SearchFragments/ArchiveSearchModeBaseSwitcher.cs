/*
 * Abstract base for the archive's search-mode switchers. Derived classes supply the switcher type,
 * channel handling, request forwarding and the current search configuration; every other hook is a
 * no-op by default. The constructor resolves the camera configuration repository from the service
 * locator and builds the scrollable view container through the given controls factory. Activate
 * raises SearchModeActivated, and availability changes are announced through
 * SearchAvailabilityChanged. Derived classes must call StoreCameraName before SaveConfig, because
 * saving uses the stored domain.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Video.Controllers.Archive.SearchFragments
{
    /// <summary>
    /// Представляет переключатель режима просмотра архива
    /// </summary>
    /// <see cref="DRAREREX.System.Video.Controllers.Archive.SearchFragmentsManager"/>
    /// <see cref="DRAREREX.System.Video.Controllers.Archive.SearchFragmentsControllersFactory"/>
    public abstract class ArchiveSearchModeBaseSwitcher
    {
        protected ICameraConfigurationRepository CameraConfiguration;
        /// <summary>
        /// Camera and Domain stay null until StoreCameraName runs, so a SaveConfig call made
        /// earlier passes a null domain to the repository.
        /// </summary>
        protected string Camera;
        protected string Domain;
        #region Constructors

        /// <summary>
        /// The repository comes from the service locator rather than from a parameter and is passed
        /// through Guard.ArgumentNotNull. The container is created with two fixed identifier
        /// strings that this class passes through unchanged.
        /// </summary>
        protected ArchiveSearchModeBaseSwitcher(IGraphicControlsFactory controlsLibrary)
        {
            CameraConfiguration =
                Guard.ArgumentNotNull(
                    ServiceLocator.GetInstance<ICameraConfigurationRepository>(),
                    "Instance of CameraClientConfigurationManager");

            ViewContainer = controlsLibrary.CreateScrollableContainer(
                "{4CF2A300-8B58-4B37-8A42-86A95850AEF9}",
                "{06328A55-166A-4A40-8344-94D0B12D4514}");
        }

        #endregion //Constructors

        #region Events

        public event EventHandler SearchModeActivated;
        public event EventHandler SearchAvailabilityChanged;

        #endregion //Events

        #region Properties

        /// <summary>
        /// Тип переключателя
        /// </summary>
        public abstract SearchFragmentSwitcherType SwitcherType { get; }
        /// <summary>
        /// Defaults to true. A derived class that makes this value change should call
        /// onSearchAvailabilityChanged so listeners read it again.
        /// </summary>
        public virtual bool IsSearchAvailable
        {
            get { return true; }
        }

        protected IScrollableContainer ViewContainer;

        #endregion //Properties

        #region Routines
        /// <summary>
        /// Обработка добавления канала
        /// </summary>
        public abstract SearchContentInfo AddChannel(IVideoChannel channels);
        public virtual void SetCurrentFullFragmentSearchConfiguration(FragmentSearchHistoryBaseStep configuration)
        {

        }
        public virtual void RemoveChannel()
        {
        }


        public abstract void ForwardSearchRequest(ISearchRequestForwarder forwarder);

        public virtual void SearchFinished(int itemsFound)
        {
        }

        /// <summary>
        /// An override that does not call the base never raises SearchModeActivated, unless it
        /// calls onSearchModeActivated itself.
        /// </summary>
        public virtual void Activate()
        {
            onSearchModeActivated();
        }

        public virtual void Deactivate()
        {
        }

        public abstract FragmentSearchHistoryBaseStep  GetCurrentFullFragmentSearchConfiguration();

        /// <summary>
        /// Compares only the configuration's CurrentSwitcher with this SwitcherType, and a null
        /// configuration throws NullReferenceException.
        /// </summary>
        public bool IsThisSwitcherActiveByConfiguration(FragmentSearchHistoryBaseStep  configuration)
        {
            return configuration.CurrentSwitcher == SwitcherType;
        }

        #endregion //Routines

        #region Helpers

        public virtual void Dispose()
        {

        }

        /// <summary>
        /// Returns false unless a derived switcher opts in.
        /// </summary>
        public virtual bool IsZoomOnObjectAvailable()
        {
            return false;
        }

        protected void onSearchModeActivated()
        {
            // Reading the delegate into a local first means an unsubscribe between the null check
            // and the call cannot leave a null to invoke.
            var handler = SearchModeActivated;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected void onSearchAvailabilityChanged()
        {
            var handler = SearchAvailabilityChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected void StoreCameraName(IVideoChannel channel)
        {
            // Only the adapter's name and domain are kept, not the channel or adapter itself.
            Camera=channel.Camera.Name;
            Domain=channel.Camera.Domain;
        }
        protected void SaveConfig()
        {
            // This saves the camera domain's client storage through the repository.
            CameraConfiguration.SaveCameraClientStorageAsync(Domain);
        }
       #endregion //Helpers
    }
}
