/*
 * Adds a domain group node under the configurable object passed in and fills it with the domain's
 * general settings children. The node is created and attached in the constructor, but its children
 * are built by a task that is not awaited: the password policy child is awaited first, and then
 * all ten children are created inside a CallHelper.AsyncInvoke delegate and attached with a single
 * AddChildren call. While the builder is alive, DomainDisplayNameChanged on the root container
 * renames the node. Dispose detaches that handler and removes the node from its parent.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Factories.Contracts;
using DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects;

namespace DRAREREX.System.Configuration.Controllers.General
{
    internal class DomainGeneralSettingsTreeBuilder: IDisposable
    {
        private readonly IRootContainer _root;
        private readonly IUIControlsFactory _controlsFactory;
        private readonly IVideoControlsFactory _videoControlsFactory;
        private readonly IVideoMonitorModelProxy _videoMonitorModel;

        /// <summary>
        /// Null before the constructor runs and again after removal; the rename path checks for
        /// null and does nothing.
        /// </summary>
        private IConfigurableObject _domainObject;
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();
        private readonly IConfigurableObject _rooConfigurableObject;

        public DomainGeneralSettingsTreeBuilder(
            IRootContainer root,
            IConfigurableObject rooConfigurableObject,
            IUIControlsFactory controlsFactory,
            IVideoControlsFactory videoControlsFactory,
            IVideoMonitorModelProxy videoMonitorModel)
        {
            _root = root;
            _controlsFactory = controlsFactory;
            _videoControlsFactory = videoControlsFactory;
            _videoMonitorModel = videoMonitorModel;
            _rooConfigurableObject = rooConfigurableObject;

            // The node is created before the rename handler is attached, so any rename that
            // arrives afterwards finds it.
            createDomainObjects();

            _root.DomainDisplayNameChanged += OnDomainDisplayNameChanged;
            _cleanup.Add(Disposable.Create(() =>
            {
                _root.DomainDisplayNameChanged -= OnDomainDisplayNameChanged;
            }));
            _cleanup.Add(Disposable.Create(removeDomainObjects));
        }

        public void Dispose()
        {
            _cleanup.Dispose();
        }

        private void createDomainObjects()
        {
            // A settings list group built from the domain name and the root's current display
            // name. Later renames change only DisplayName.
            _domainObject = new BaseConfigurableObject<string>(
                _root.DomainName,
                string.Empty,
                _root.DomainDisplayName,
                DisplayableObjectType.SettingsListGroup);

            _rooConfigurableObject.AddChild(_domainObject);
            // The task is not awaited, so the constructor returns while the group is still empty.
            CallHelper.AddTaskExceptionLogging(createChildrenObjectsAsync(_domainObject));
        }

        private async Task createChildrenObjectsAsync(IConfigurableObject rootObject)
        {
            var configurationManager = _root.ConfigurationManager;
            // Because of ConfigureAwait(false), the code after this await does not resume on the
            // captured context. The remaining children are created and attached inside the
            // delegate passed to CallHelper.AsyncInvoke.
            var passwordPolicy = await PasswordPolicyConfigurableObject
                .CreateAsync(
                    _root.SecurityManager,
                    _root,
                    configurationManager,
                    _controlsFactory,
                    _videoControlsFactory,
                    _videoMonitorModel)
                .ConfigureAwait(false);
            await CallHelper.AsyncInvoke(() =>
            {
                // List order is the order handed to AddChildren. The password policy object
                // created above is the seventh of ten entries.
                var configurableObjectList = new List<IConfigurableObject>
                {
                    JournalSettingsConfigurableObject.Create(configurationManager),
                    AlertTimeoutSettingsConfigurableObject.Create(configurationManager),
                    PTZTimeoutSettingsConfigurableObject.Create(configurationManager),
                    NTPSynchronizerConfigurableObject.Create(_root.TimeZoneManager, configurationManager),
                    ScheduledRecordingConfigurableObject.Create(_root.TimeZoneManager, _root.SecurityManager.CurrentUser),
                    MapProvidersConfigurableObject.Create(_root),
                    passwordPolicy,
                    CommonExportSettingsConfigurableObject.Create(configurationManager),
                    DomainBookmarkSettingsConfigurableObject.Create(_root),
                    ObvetixCloudSettingsConfigurableObject.Create(_root)
                };
                rootObject.AddChildren(configurableObjectList);
            }, false);
        }

        private void removeDomainObjects()
        {
            // The null check makes a second call a no-op once the node has been removed.
            if (_domainObject == null)
                return;

            _rooConfigurableObject.RemoveChild(_domainObject);
            _domainObject = null;
        }

        private void UpdateDomainDisplayName(string newDisplayName)
        {
            // Empty names are ignored, and so are names that arrive after the node has been
            // removed.
            if (string.IsNullOrEmpty(newDisplayName) || _domainObject == null)
                return;

            // DisplayName is set before OnStatusChanged, so status listeners read the new name.
            CallHelper.Call(new EventHandler((sender, e) =>
            {
                _domainObject.DisplayName = newDisplayName;
                _domainObject.OnStatusChanged();
            }), this, EventArgs.Empty);
        }

        private void OnDomainDisplayNameChanged(object sender, DataEventArgs<string> e)
        {
            // A null event argument yields a null name, which is ignored.
            string newDisplayName = e?.Data;
            if (string.IsNullOrEmpty(newDisplayName))
                return;

            UpdateDomainDisplayName(newDisplayName);
        }
    }
}
