/*
 * Runs the programming configuration panel: it keeps one macro collection per accessible domain
 * root, handles the view's requests to add or delete macros and scripts, and binds the selected
 * item's data to the dialog. Start connects the root object and loads the configuration once,
 * which subscribes to the root collection and builds a GuiMacros and DomainMacrosBuilder for each
 * root the user may program, stored in _macros by root. Each selection replaces
 * _selectedObjectSubscription, so only the current item's updates reach the view. Apply and cancel
 * reach every domain's macro collection as well as the base behaviour.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Norvivio.Bl.Config;
using Norvivio.Bl.Security;
using DynamicData;
using Grpc.Core;
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.Programming;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;

namespace DRAREREX.System.Configuration.Controllers.Programming;

public class ProgrammingController : BaseConfigurationController<ProgrammingDialog>
{
    /// <summary>
    /// Domain of the last selected macro or non-script item; onObjectDeleted removes unsaved macros
    /// from this domain's collection.
    /// </summary>
    private IRootContainer _selectedDomain;
    private IDisposable _selectedObjectSubscription;
    /// <summary>
    /// Replaced on every menu build, and the previous instance is disposed first.
    /// </summary>
    private CancellationDisposable _buildMenuCancellation;
    /// <summary>
    /// Filled by buildDomainMacroTree as roots arrive; getNewMacroName, onNewObjectRequested and
    /// deletion index it directly, so the root must already be loaded.
    /// </summary>
    private readonly Dictionary<IRootContainer, GuiMacros> _macros = new();
    private readonly UnitType[] _acceptFactories = [UnitType.Script];
    /// <summary>
    /// Carries script objects whose view needs refreshing; setScriptDataSource pushes an object
    /// back here while its properties are still being acquired.
    /// </summary>
    private readonly Subject<ScriptConfigurableObject> _updateScriptDataSourceSubject = new();
    /// <summary>
    /// Script names handed out but not yet confirmed by the service, so two quick adds cannot pick
    /// the same name.
    /// </summary>
    private readonly HashSet<string> _pendingScriptNames = new();

    public ProgrammingController(IBusinessLayerProvider businessLayerProvider)
        : base(businessLayerProvider, new ProgrammingDialog(), true)
    {
        View.NewDisplayableObjectRequested += onNewObjectRequested;
        View.DisplayableObjectsCollectionDeleted += onObjectDeleted;
    }

    /// <summary>
    /// The load is awaited before base.Start, so the base start only runs once the macro trees are
    /// subscribed; a repeated Start returns early.
    /// </summary>
    public override async void Start()
    {
        if (IsStarted)
            return;

        ConnectRootConfigurableObject();

        if (!IsLoadInitialized)
            await loadConfigurationAsync();

        base.Start();
    }

    /// <summary>
    /// Counts up from 1 and returns the first free suffix: with "Macro1" and "Macro2" present and
    /// base name "Macro", the result is "Macro3".
    /// </summary>
    private string getNewMacroName(IRootContainer root, string baseName)
    {
        var i = 1;
        while (true)
        {
            var newName = baseName + i;

            if (_macros[root].Macros.Items.All(macro => macro.Name != newName))
                return newName;

            i++;
        }
    }

    /// <summary>
    /// Like getNewMacroName but checks the host's display names and the pending set, and reserves
    /// the returned name; the caller must release it from _pendingScriptNames.
    /// </summary>
    private string getNewScriptName(IBaseHostConfigurableObject root, string baseName)
    {
        var names = root.GetAllItemCollection().ToArray();
        var i = 1;
        while (true)
        {
            var newName = baseName + i;

            if (names.All(x => x.DisplayName != newName) && !_pendingScriptNames.Contains(newName))
            {
                _pendingScriptNames.Add(newName);
                return newName;
            }

            i++;
        }
    }

    private async void onNewObjectRequested(object sender, NewDisplayableObjectRequestedEventArgs e)
    {
        var parent = e.Parent;

        if (parent is NodeConfigurableObject hco)
        {
            // Selecting a node offers the script menu instead of creating a macro. The event is
            // marked handled before the first await, so the view does no default creation.
            e.Processed = true;
            var menu = await buildMenuItems(hco);

            View.SetContextMenu(menu);
            hco.IsSelected = true;
            return;
        }

        // For any other parent, its business object is the domain uid that selects the macro
        // collection.
        var domainUid = (e.Parent as IConfigurableObject).BusinessObject as string;
        var root = BusinessLayerProvider.RootCollection.GetRoot(domainUid);
        // If a macro is selected it is cloned as a template, otherwise a blank macro is used.
        var macroObject = (GuiMacro)((View.SelectedObject as IConfigurableObject)?.BusinessObject as GuiMacro)
                          ?.Clone()
                          ?? new GuiMacro();

        // The clone gets a fresh name and id, is marked new and starts disabled, so it never
        // collides with or runs as its source.
        macroObject.Name = getNewMacroName(root, StringResources.Rules_MacroN);
        macroObject.Id = Guid.NewGuid();
        macroObject.IsNew = true;
        macroObject.Mode = GuiMacro.StartMode.DISABLED;
        macroObject.TimeZone ??= "";
        macroObject.Type = DomainMacrosBuilder.OBJECT_TYPE_TO_MACRO_TYPE[e.Parent.Type];

        // Adding to the collection lets the builder create the tree node, which is then found by
        // the new id.
        _macros[root].Edit(updater => updater.AddOrUpdate(macroObject));

        var node = RootConfigurableObject
            .GetAllItemCollection()
            .FirstOrDefault(item => item.BusinessObject is GuiMacro macro && macro.Id == macroObject.Id);

        // If no node was produced, the macro stays in the collection but is neither selected nor
        // flagged as adding.
        if (node != null)
        {
            node.CurrentState = ConfigurableObjectState.Adding;
            node.IsSelected = true;

            UpdateEditingStatus();
        }
    }

    /// <summary>
    /// Failures give an empty menu; cancelled gRPC calls are skipped silently and other errors are
    /// logged.
    /// </summary>
    private async Task<ContextMenuStrip> buildMenuItems(NodeConfigurableObject host)
    {
        var menu = new ContextMenuStrip();

        _buildMenuCancellation?.Dispose();
        _buildMenuCancellation = new CancellationDisposable();

        try
        {
            var objs = await buildScriptsMenuItems(host);

            if (objs.Any())
                menu.Items.AddRange(objs.ToArray());
        }
        catch (Exception e)
        {
            if (e is not RpcException { StatusCode: StatusCode.Cancelled })
                Log.Error(e, nameof(buildMenuItems));
        }

        return menu;
    }

    private async Task<List<ToolStripItem>> buildScriptsMenuItems(NodeConfigurableObject host)
    {
        // Only node descriptors whose unit is an INodeUnitTypeDescriptor can host scripts; any
        // other host gets no items.
        var nodeType = (host?.BusinessObject as NodeTypeDescriptor)?.Unit;
        var itemsList = new List<ToolStripItem>();

        if (nodeType is not INodeUnitTypeDescriptor nodeTypeDescriptor)
            return itemsList;

        var factories = await BusinessLayerProvider.RootCollection
            .GetRoot(host.Domain)
            .ConfigurationService
            .GetUnitFactoriesAsync(_acceptFactories, nodeTypeDescriptor);

        // Only the first factory returned is used, and only if it is a script factory.
        if (factories.FirstOrDefault() is not IScriptUnitFactory factory)
            return itemsList;

        var sourceTypeProperty = factory.Properties.FirstOrDefault(x => x.Id == PropertyName.SourceType);
        var sourceType = sourceTypeProperty?.EnumConstraint;
        if (sourceType is not null)
        {
            // The enum entry with value 0 is taken as the default source type; without one, no
            // menu item is offered.
            var defaultSourceType = sourceType.Items.FirstOrDefault(x => (int)x.Value == 0);
            if (defaultSourceType is not null)
            {
                // An empty entry name falls back to the entry's value string for the script's
                // display name.
                var scriptFileName = defaultSourceType.Name.IsNullOrEmpty() ? defaultSourceType.ValueString : defaultSourceType.Name;
                // The tag carries the host and a unit already created, disabled, by the factory;
                // the click handler reads both back.
                var item = new ToolStripMenuItemCustomized
                {
                    Text = StringResources.Scripts_DefaultName,
                    Tag = new Tuple<IBaseHostConfigurableObject, Unit>(
                        host,
                        factory.Create(
                            displayName: scriptFileName,
                            enabled: false,
                            sourceType: (int)defaultSourceType.Value)
                        )
                };
                item.Click += addScriptMenuItem_Click;
                itemsList.Add(item);
            }
        }

        return itemsList;
    }
    private async void addScriptMenuItem_Click(object sender, EventArgs e)
    {
        (IBaseHostConfigurableObject hostObject, var unit) = (sender as ToolStripMenuItem)?.Tag as Tuple<IBaseHostConfigurableObject, Unit>;
        var nodeType = (hostObject as IConfigurableObject)?.BusinessObject as NodeTypeDescriptor;
        if (nodeType?.Unit is not INodeUnitTypeDescriptor nodeTypeDescriptor)
            return;

        // The reserved name overwrites the display name set at menu build time, so each click gets
        // a unique name.
        var defaultName = getNewScriptName(hostObject, StringResources.Scripts_DefaultName);
        var defaultDisplayNameProperty = unit.Properties.FirstOrDefault(x => x.Id == PropertyName.DisplayName);
        if (defaultDisplayNameProperty is not null)
            defaultDisplayNameProperty.Value = defaultName;

        var service = BusinessLayerProvider.RootCollection
            .GetRoot(hostObject.Domain)
            .ConfigurationService;

        IUnitTypeDescriptor added = null;

        try
        {
            // On failure the error is logged and shown, and added stays null so nothing is
            // selected.
            added = await service.AddUnitAsync(unit, nodeTypeDescriptor, true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Failed to add new script.");
            ExtendedMessageBox.ShowError(View.Control.FindForm(), StringResources.Scripts_FailedToAdd);
        }
        finally
        {
            // Releases the reservation whether or not the add succeeded; a successful add now
            // holds the name in the host's items.
            _pendingScriptNames.Remove(defaultName);
        }

        if (added == null)
            return;

        // The new script is looked up under the host by the uid the service returned and selected
        // if found.
        var newObject = hostObject.GetItemByUid(added.Uid);
        if (newObject is not null)
            newObject.IsSelected = true;
    }

    /// <summary>
    /// When several objects are deleted, the neighbour of the last one found is selected
    /// afterwards.
    /// </summary>
    private void onObjectDeleted(object sender, DataEventArgs<IEnumerable<IDisplayableObject>> e)
    {
        IDisplayableObject objectToSelect = null;

        foreach (var displayableObject in e.Data)
        {
            var item = RootConfigurableObject.GetItemByGuid(displayableObject.Guid);

            if (item == null)
                Log.Error($"BL collection does not contain displayable object '{displayableObject}'");
            else
            {
                objectToSelect = GetNextSortedObject(item);

                switch (item.Type)
                {
                    case DisplayableObjectType.Macro:
                    {
                        var macro = (item as ProgrammingConfigurableObject).BusinessObject;

                        // Macros never saved are removed from the collection outright; saved ones
                        // are flagged deleted and shown as removing until changes are applied.
                        if (macro.IsNew)
                            _macros[_selectedDomain].Edit(updater => updater.Remove(macro));
                        else
                        {
                            macro.IsDeleted = true;
                            item.CurrentState = ConfigurableObjectState.Removing;
                        }
                        break;
                    }
                    // Macro objects are only marked as removing; other types just update the
                    // selection target.
                    case DisplayableObjectType.MacroObject:
                        item.CurrentState = ConfigurableObjectState.Removing;
                        break;
                }
            }
        }

        if (objectToSelect!= null)
           View.SelectDisplayableObject(objectToSelect);
    }

    /// <summary>
    /// A null selection is ignored without calling the base handler.
    /// </summary>
    protected override void OnDisplayableObjectSelected(IDisplayableObject selectedElement)
    {
        if (selectedElement == null)
            return;

        base.OnDisplayableObjectSelected(selectedElement);

        var selectedItem = selectedElement.As<IConfigurableObject>();
        // Drops the previous item's subscriptions and clears both editors before binding the new
        // item.
        _selectedObjectSubscription?.Dispose();

        View.SetMacroDataSource(null);
        View.SetScriptDataSource(null);

        try
        {
            switch (selectedItem)
            {
                case ProgrammingConfigurableObject programmingConfigurableObject:
                    var root = BusinessLayerProvider.RootCollection.GetRoot(programmingConfigurableObject.Domain);

                    _selectedDomain = root;

                    // Each update of the macro rebuilds its data source on the main thread; the
                    // first time, a copy of the macro is saved.
                    var macroSub = programmingConfigurableObject.BusinessObjectUpdated
                        .ObserveOnMain()
                        .Subscribe(macro =>
                        {
                            View.SetMacroDataSource(_macros[root].GetDataSource(macro));

                            if (macro.SavedCopy == null)
                                macro.SaveCopy();
                        });

                    var editingSub = Observable
                        .FromEventPattern(ev => programmingConfigurableObject.EditingStatusChanged += ev,
                            ev => programmingConfigurableObject.EditingStatusChanged -= ev)
                        .Subscribe(_ => UpdateEditingStatus());

                    _selectedObjectSubscription = new CompositeDisposable(macroSub, editingSub);
                    break;
                case ScriptConfigurableObject scriptConfigurableObject:
                    // Script refreshes go through the shared subject with a 50 ms delay, so
                    // repeated updates and retries are spaced out; this subscription ends with the
                    // next selection.
                    var updateScriptSub = _updateScriptDataSourceSubject
                        .Delay(TimeSpan.FromMilliseconds(50))
                        .ObserveOnMain()
                        .Subscribe(setScriptDataSource);

                    var objectUpdatedSub = scriptConfigurableObject.BusinessObjectUpdated
                        .ObserveOnMain()
                        .Subscribe(_ => _updateScriptDataSourceSubject.OnNext(scriptConfigurableObject));

                    var scriptEditingSub = Observable
                        .FromEventPattern(
                            ev => scriptConfigurableObject.EditingStatusChanged += ev,
                            ev => scriptConfigurableObject.EditingStatusChanged -= ev)
                        .Subscribe(_ => UpdateEditingStatus());

                    _selectedObjectSubscription = new CompositeDisposable(objectUpdatedSub, scriptEditingSub, updateScriptSub);

                    break;
                default:
                    // For other items the domain comes from the parent node's uid, or the main
                    // root when there is no parent node.
                    var parentHostItem = selectedItem.GetParentOfType(DisplayableObjectType.Node);
                    _selectedDomain = parentHostItem != null
                        ? BusinessLayerProvider.RootCollection.GetRoot(parentHostItem.BusinessObject.As<string>())
                        : BusinessLayerProvider.RootCollection.MainRoot;
                    break;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Failed to display selected item.");
        }
    }

    private void setScriptDataSource(ScriptConfigurableObject scriptConfigurableObject)
    {
        // The unit descriptors (017's UnitTypeDescriptor) tell whether their properties are acquired.
        if (scriptConfigurableObject.Descriptor is not BaseObjectDescriptor descriptor)
            return;

        // Re-queues the same object, so it is retried every 50 ms until the properties are
        // acquired or the selection changes.
        if (!descriptor.IsPropertiesAcquired)
        {
            _updateScriptDataSourceSubject.OnNext(scriptConfigurableObject);
            return;
        }

        View.SetScriptDataSource(GetScriptSource(scriptConfigurableObject));
    }

    /// <summary>
    /// Macro collections are reverted before the base cancel, then the script editor is rebuilt
    /// from the reverted descriptor.
    /// </summary>
    protected override void CancelChanges()
    {
        _macros.Values.ForEach(macros => macros.CancelChanges());

        base.CancelChanges();

        if ((View.SelectedObject as ScriptConfigurableObject) is { } scriptConfigurableObject)
            View.SetScriptDataSource(GetScriptSource(scriptConfigurableObject));
    }

    /// <summary>
    /// Maps four known descriptor properties onto the view model and ignores the rest; each value
    /// is cast to the type its field expects.
    /// </summary>
    private static ScriptDataSource GetScriptSource(ScriptConfigurableObject scriptConfigurableObject)
    {
        var dataSource = new ScriptDataSource { Name = scriptConfigurableObject.DisplayName };

        foreach (PropertyDescriptorWrapper prop in scriptConfigurableObject.Descriptor.Properties)
        {
            switch (prop.Name)
            {
                case {} when prop.Name == PropertyName.SourceType:
                    dataSource.Source = (ScriptDataSource.SourceType)prop.Value;
                    break;

                case {} when prop.Name == PropertyName.Enabled:
                    dataSource.Enabled = (bool)prop.Value;
                    break;

                case {} when prop.Name == PropertyName.Body:
                    // The body is stored as Base64 of UTF-8 text, so "aGk=" is shown as "hi".
                    dataSource.Body = Encoding.UTF8.GetString(Convert.FromBase64String((string)prop.Value));
                    break;

                case {} when prop.Name == PropertyName.Path:
                    dataSource.Path = (string)prop.Value;
                    break;
            }
        }

        return dataSource;
    }

    /// <summary>
    /// Base changes are saved first, then all domains' macros are saved concurrently.
    /// </summary>
    protected override async Task ApplyChanges(CancelEventArgs args)
    {
        await base.ApplyChanges(args);
        await Task.WhenAll(_macros.Values.Select(macros => macros.SaveMacrosAsync()));
    }

    private async Task loadConfigurationAsync()
    {
        await Task.Run(() =>
        {
            // Only roots passing the programming-setup permission check are kept; SubscribeMany
            // builds a tree per root and disposes it when the root leaves, and Cleanup holds the
            // whole subscription.
            Cleanup.Add(BusinessLayerProvider.RootCollection.Roots.Connect(root => SecurityPermissionChecker.CheckFeatureAccess(
                              EFeatureAccess.FeatureAccessProgrammingSetup, root.SecurityManager))
                          .SubscribeMany(buildDomainMacroTree)
                          .Subscribe());
        });

        IsLoadInitialized = true;
    }

    /// <summary>
    /// The returned disposable ends the builder, its progress forwarding and the macro collection
    /// together.
    /// </summary>
    private IDisposable buildDomainMacroTree(IRootContainer root)
    {
        _macros[root] = new GuiMacros(root);

        var builder = new DomainMacrosBuilder(root, RootConfigurableObject, _macros[root]);
        var progressSub = builder.InProgress.Subscribe(DoProgress);

        return new CompositeDisposable(builder, progressSub, _macros[root]);
    }
}
