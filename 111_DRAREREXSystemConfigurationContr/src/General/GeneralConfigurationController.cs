/*
 * Drives the general configuration dialog. It builds a tree of configurable objects: an
 * application options branch, and one settings subtree per business root that grants settings
 * access. When a tree node is selected, it shows that node's editor in the view and releases the
 * editor of the node being left. It also tracks the cloud settings object, so that object is
 * active only while it is selected and the dialog is not suspended. Before changes are applied, it
 * gathers deleted bookmark category names from all domain nodes and asks the user to confirm.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Windows.Forms;
using Norvivio.Bl.Security;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Factories.Contracts;

namespace DRAREREX.System.Configuration.Controllers.General
{
    public class GeneralConfigurationController : BaseConfigurationController<IGeneralConfigurationDialog>
    {
        /// <summary>
        /// Caps the confirmation list. Longer lists end with one "and more" line that gives the
        /// count of hidden names.
        /// </summary>
        private const int MAX_DISPLAYED_CATEGORY_NAMES = 3;
        /// <summary>
        /// Set only while a cloud settings object is the selected node. It is cleared when that
        /// node is left, so Resume and Suspend act on nothing otherwise.
        /// </summary>
        private ObvetixCloudSettingsConfigurableObject _lastObvetixCloudSettingsConfigurableObject;
        private readonly IVideoControlsFactory _videoControlsFactory;
        private readonly IUIControlsFactory _controlsFactory;
        private readonly IVideoMonitorModelProxy _videoMonitorModel;

        public GeneralConfigurationController(IBusinessLayerProvider businessLayerProvider, IGeneralConfigurationDialog generalConfigurationDialog, IVideoControlsFactory videoControlsFactory, IUIControlsFactory controlsFactory, IVideoMonitorModelProxy videoMonitorModel) : base(businessLayerProvider, generalConfigurationDialog, true)
        {
            _videoControlsFactory = Guard.ArgumentNotNull(videoControlsFactory, nameof(videoControlsFactory));
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory));
            _videoMonitorModel = Guard.ArgumentNotNull(videoMonitorModel, nameof(videoMonitorModel));
        }

        /// <summary>
        /// The root object is connected before loadConfiguration adds children to it. The load runs
        /// at most once, guarded by IsLoadInitialized.
        /// </summary>
        public override void Start()
        {
            if (IsStarted)
            {
                return;
            }
            ConnectRootConfigurableObject();
            if (!IsLoadInitialized)
                loadConfiguration();

            base.Start();
        }

        public override void Resume()
        {
            base.Resume();
            if (_lastObvetixCloudSettingsConfigurableObject != null)
                _lastObvetixCloudSettingsConfigurableObject.Active = true;
        }

        public override void Suspend()
        {
            base.Suspend();
            if (_lastObvetixCloudSettingsConfigurableObject != null)
                _lastObvetixCloudSettingsConfigurableObject.Active = false;
        }

        /// <summary>
        /// When the user declines, Cancel is set on args and the base apply is skipped entirely.
        /// </summary>
        protected override async Task ApplyChanges(CancelEventArgs args)
        {
            if (!await confirmDeletedBookmarkCategories())
            {
                args.Cancel = true;
                return;
            }
            await base.ApplyChanges(args);
        }

        /// <summary>
        /// Names from every domain node are merged into one list, and duplicates are kept. A node
        /// of any other type is skipped.
        /// </summary>
        private async Task<bool> confirmDeletedBookmarkCategories()
        {
            var allDeletedNames = new List<string>();
            foreach (var child in RootConfigurableObject.GetItemCollectionBy(DisplayableObjectType.Domain))
            {
                if (child is not DomainBookmarkSettingsConfigurableObject bookmarkConfigurable)
                    continue;

                var deleted = bookmarkConfigurable.GetDeletedCategoryNames();
                allDeletedNames.AddRange(deleted);
            }

            if (allDeletedNames.Count == 0)
                return true;

            // The message box is shown through the UI marshaller, because this method is awaited
            // and may not be running on the UI thread.
            return await CallHelper.AsyncMarshalToUiIfRequired(() => showDeleteCategoriesConfirmation(allDeletedNames));
        }

        private bool showDeleteCategoriesConfirmation(List<string> categoryNames)
        {
            var formattedNames = formatCategoryNamesList(categoryNames);
            var message = string.Format(StringResources.DomainBookmarkSettingsEditor_Category_Deletion_Warning, formattedNames);

            var control = View.Control;
            var owner = control.FindForm();
            // Returns true only when OK is pressed, so closing or cancelling the box blocks the
            // apply.
            return ExtendedMessageBox.ShowWarning(owner, message, MessageBoxButtons.OKCancel) == DialogResult.OK;
        }

        /// <summary>
        /// Sorts the caller's list in place. With 5 names, the first 3 are shown sorted, followed
        /// by an "and more" line with the count 2.
        /// </summary>
        private static string formatCategoryNamesList(List<string> names)
        {
            names.Sort(StringComparer.CurrentCulture);
            if (names.Count <= MAX_DISPLAYED_CATEGORY_NAMES)
            {
                return string.Join(Environment.NewLine, names.Select(n => $"  - {n}"));
            }
            var displayed = names.Take(MAX_DISPLAYED_CATEGORY_NAMES).Select(n => $"  - {n}");
            var remaining = names.Count - MAX_DISPLAYED_CATEGORY_NAMES;

            return string.Join(Environment.NewLine, displayed)
                   + Environment.NewLine
                   + $"  - {string.Format(StringResources.Global_AndMore, remaining)}";
        }

        private void loadConfiguration()
        {
            // The flag is set before any work, so a repeated Start cannot load twice.
            IsLoadInitialized = true;
            createApplicationOptions();
            // Only roots whose security manager grants settings setup access are passed on. Each
            // one's tree builder is created on the main thread. SubscribeMany disposes that
            // builder when its root leaves the collection, and Cleanup disposes the whole
            // subscription.
            Cleanup.Add(
                BusinessLayerProvider.RootCollection.Roots
                    .Connect(
                        root => SecurityPermissionChecker.CheckFeatureAccess(EFeatureAccess.FeatureAccessSettingsSetup, root.SecurityManager))
                    .ObserveOnMain()
                    .SubscribeMany(buildDomainGeneralSettingsTree)
                    .Subscribe());
        }

        private IDisposable buildDomainGeneralSettingsTree(IRootContainer root)
        {
            return new DomainGeneralSettingsTreeBuilder(root, RootConfigurableObject, _controlsFactory, _videoControlsFactory, _videoMonitorModel);
        }

        /// <summary>
        /// Client connection, regional and logon (shell, logout and lock times) settings are always shown. Automatic connection is added
        /// only when the main root's security manager grants the client special options.
        /// </summary>
        private void createApplicationOptions()
        {
            var mainConfigurableObject = new BaseConfigurableObject<string>(StringResources.ApplicationOptionsEditor_ConfiguratorCaption, string.Empty, StringResources.ApplicationOptionsEditor_ConfiguratorCaption, DisplayableObjectType.ApplicationOptions);
            var children = new List<IConfigurableObject>(3)
            {
                ClientConnectionConfigurableObject.Create(BusinessLayerProvider.MainConfigurationManager),
                RegionalSettingsConfigurableObject.Create(),
                LogonConfigurableObject.Create(BusinessLayerProvider.MainConfigurationManager)
            };
            // The automatic connection check uses only the main root's security manager, even when
            // several roots are present.
            if (SecurityPermissionChecker.CheckAccessToClientSpecialOptions(BusinessLayerProvider.RootCollection.MainRoot.SecurityManager))
            {
                children.Add(AutomaticConnectionConfigurableObject.Create(BusinessLayerProvider.MainConfigurationManager));
            }
            mainConfigurableObject.AddChildren(children);
            RootConfigurableObject.AddChild(mainConfigurableObject);
        }

        /// <summary>
        /// The base handler runs first. A password policy object gets the view attached before its
        /// editor is requested. Any node that is not a general settings object clears the editor
        /// area.
        /// </summary>
        protected override void OnDisplayableObjectSelected(IDisplayableObject selectedElement)
        {
            base.OnDisplayableObjectSelected(selectedElement);
            if (selectedElement is IGeneralSettingsConfigurableObject configurableObject)
            {
                if (configurableObject is PasswordPolicyConfigurableObject policyConfigurableObject)
                {
                    policyConfigurableObject.AttachDialog(View);
                }

                View.ShowEditor(configurableObject.GetEditor());

                if (configurableObject is ObvetixCloudSettingsConfigurableObject settingsConfigurableObject)
                {
                    _lastObvetixCloudSettingsConfigurableObject = settingsConfigurableObject;
                    _lastObvetixCloudSettingsConfigurableObject.Active = true;
                }
            }
            else
            {
                View.ShowEditor(null);
            }
        }

        /// <summary>
        /// The outgoing node's editor is released before the base handler runs. A cloud settings
        /// node is deactivated and the field is cleared, so a later Resume does not reactivate a
        /// node that is no longer selected.
        /// </summary>
        protected override void OnDisplayableObjectSelecting(IDisplayableObject replacedElement)
        {
            if (replacedElement is IGeneralSettingsConfigurableObject configurableObject)
            {
                configurableObject.ReleaseEditor();
                if (configurableObject is ObvetixCloudSettingsConfigurableObject settingsConfigurableObject)
                {
                    _lastObvetixCloudSettingsConfigurableObject = settingsConfigurableObject;
                    _lastObvetixCloudSettingsConfigurableObject.Active = false;
                    _lastObvetixCloudSettingsConfigurableObject = null;
                }
            }
            base.OnDisplayableObjectSelecting(replacedElement);
        }
    }
}
