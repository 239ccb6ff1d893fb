namespace DRAREREX.System.Configuration.Controllers
{
    using global::System.ComponentModel;
    using BusinessLayer.Contracts;
    using BusinessLayer.Contracts.Domain;
    using Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using Framework.Utility.DependencyInjector;

    /// <summary>
    /// What the older tab controllers (the detectors tab's DetectorsConfigurationController) call and override: the
    /// tree built in the background before the rest of their Start runs, a view rebuilt after a change (selecting the
    /// node they asked for), the naming service and the view to marshal calls to. Nothing in the current generation
    /// calls these hooks.
    /// </summary>
    public abstract partial class BaseConfigurationController<T>
    {
        private BackgroundWorker _objectCollectionBuilder;

        private bool _isObjectCollectionBuilt;

        /// <summary>The node the next ReinitializeView selects.</summary>
        protected IDisplayableObject DisplayableObjectToSelect { get; set; }

        protected IObjectNamingService NamingService => ServiceLocator.GetInstance<IObjectNamingService>();

        protected ISynchronizeInvoke SyncInvoke => View.Control;

        /// <summary>A component of the tab was activated or deactivated.</summary>
        protected virtual void OnComponentIsActivatedChanged(IFriendlyNamedComponent component)
        {
        }

        /// <summary>Fills the tree in the background; the tab's controller adds its nodes before calling this.</summary>
        protected virtual void OnBuildObjectCollectionDoWork(DoWorkEventArgs e)
        {
        }

        /// <summary>
        /// Builds the tree in the background and starts the controller again once it is built: true while building
        /// (the caller returns), false once the tree is built.
        /// </summary>
        protected bool StartObjectCollectionBuildingAsync()
        {
            if (_isObjectCollectionBuilt)
            {
                return false;
            }

            if (_objectCollectionBuilder == null)
            {
                var builder = new BackgroundWorker { WorkerSupportsCancellation = true };
                builder.DoWork += (sender, e) => OnBuildObjectCollectionDoWork(e);
                builder.RunWorkerCompleted += (sender, e) =>
                {
                    // A builder stopped meanwhile is no longer the current one and starts nothing.
                    if (sender != _objectCollectionBuilder)
                    {
                        return;
                    }

                    _objectCollectionBuilder = null;
                    if (e.Error != null)
                    {
                        Log.Error(e.Error, "Building the object collection failed.");
                        return;
                    }

                    _isObjectCollectionBuilt = true;
                    Start();
                };
                _objectCollectionBuilder = builder;
                builder.RunWorkerAsync();
            }

            return true;
        }

        protected void StopObjectCollectionBuilder()
        {
            _objectCollectionBuilder?.CancelAsync();
            _objectCollectionBuilder = null;
            _isObjectCollectionBuilt = false;
        }

        /// <summary>Redraws the tree and selects the node asked for, if any (the archives tab's ExternalUtilityLauncher too).</summary>
        protected internal void ReinitializeView()
        {
            View.UpdateTree();
            var toSelect = DisplayableObjectToSelect;
            if (toSelect != null)
            {
                DisplayableObjectToSelect = null;
                View.SelectDisplayableObject(toSelect);
            }
        }
    }
}
