/*
 * Mirrors configuration units and GUI macros into a tree of configurable objects under a root
 * object. Unit change sets from the configuration service are handled one at a time, in arrival
 * order. A set holding a domain unit builds or refreshes the domain node and its four rule groups.
 * Any other set goes to the scripts group or to a node, found by walking the set's parent chain.
 * Macro changes go by macro type into the matching group through _rules, and are only subscribed
 * once the groups exist. Disposing stops both subscriptions and detaches the domain node from the
 * root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DynamicData;
using DynamicData.Kernel;

using Norvivio.Bl.Config;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;


namespace DRAREREX.System.Configuration.Controllers.Programming {
    internal class DomainMacrosBuilder : IDisposable {
        #region Public static members
        /// <summary>
        /// Maps a group's displayable type to the macro type it holds. addGroup uses this map to
        /// key _rules, so each type passed to addGroup needs an entry here. Script and Node both
        /// map to SCRIPT.
        /// </summary>
        public static readonly Dictionary<DisplayableObjectType, GuiMacro.MacroType>
            OBJECT_TYPE_TO_MACRO_TYPE = new() {
            { DisplayableObjectType.EventRules, GuiMacro.MacroType.BY_EVENT },
            { DisplayableObjectType.CyclicRules, GuiMacro.MacroType.CONTINUOUS },
            { DisplayableObjectType.AutomaticRules, GuiMacro.MacroType.DETECTOR_RULE },
            { DisplayableObjectType.Script, GuiMacro.MacroType.SCRIPT },
            { DisplayableObjectType.Node, GuiMacro.MacroType.SCRIPT }
        };
        #endregion

        #region Private members
        private readonly IRootContainer _root;
        private readonly IConfigurableObject _rootConfigurableObject;
        /// <summary>
        /// Domain node under the root. It stays null until the first change set that carries a
        /// domain unit, and is set back to null on dispose.
        /// </summary>
        private IConfigurableObject _domainObject;

        private readonly CompositeDisposable _cleanup = new();
        private readonly GuiMacros _macros;
        /// <summary>
        /// Holds the macros subscription. It stays empty until addOrUpdateDomainAsync first handles
        /// a domain, and that method checks for empty so it subscribes only once.
        /// </summary>
        private readonly SerialDisposable _macrosSubscription = new();

        /// <summary>
        /// Group node per macro type, filled by addGroup when the domain node is created.
        /// doMacrosUpdates reads it, so macro changes must not be processed before the groups
        /// exist.
        /// </summary>
        private readonly Dictionary<GuiMacro.MacroType, IConfigurableObject> _rules = new();
        #endregion

        #region Construction and destruction
        public DomainMacrosBuilder(IRootContainer root, IConfigurableObject rootConfigurableObject, GuiMacros macros) {
            _root = root;
            _rootConfigurableObject = rootConfigurableObject;
            _macros = macros;

            // FromAsync wraps each change set in a deferred observable. Concat subscribes to the
            // next one only after the previous one completes, so change sets are applied strictly
            // in order and never overlap.
            _cleanup.Add(root.ConfigurationService.Connect().
                Select(changes => Observable.FromAsync(() => doUpdatesAsync(changes))).Concat().
                Subscribe());
            // Macro changes are connected once the domain groups exist, since doMacrosUpdates
            // looks them up in _rules.
            _cleanup.Add(_macrosSubscription);

            _cleanup.Add(Disposable.Create(() => {
                if (_domainObject is null) {
                    return;
                }

                _rootConfigurableObject.RemoveChild(_domainObject, true);
                _domainObject = null;
            }));
        }
        #endregion

        #region Public members
        /// <summary>
        /// Passes the configuration service's own progress flag through unchanged.
        /// </summary>
        public IObservable<bool> InProgress => _root.ConfigurationService.InProgress;

        public void Dispose() {
            _cleanup.Dispose();
        }
        #endregion

        #region Private members
        private IConfigurableObject addGroup(IDomainUnitTypeDescriptor domainUnit, string name, DisplayableObjectType type,
            bool canCreateChildren) {
            var group = new BaseConfigurableObject<string>(domainUnit.Domain, string.Empty, name, type);
            // Only the event and cyclic groups are created with true, so only they allow adding
            // macro children.
            if (canCreateChildren) {
                group.SetChildCreationAvailability(DisplayableObjectType.Macro, true);
            }

            // Indexer assignment replaces any earlier group for the same macro type, so a rebuilt
            // domain points _rules at its new groups.
            _rules[OBJECT_TYPE_TO_MACRO_TYPE[type]] = group;

            return group;
        }
        private async Task doUpdatesAsync(IUnitsChangeSet updates) {
            // A change set that contains a domain unit is used up by the domain step; its other
            // changes are not routed further.
            if (await addOrUpdateDomainAsync(updates)) {
                return;
            }

            // Walks up from the set's parent. For a script under a node, the node's uid is looked
            // up first; if the node is not in the tree, its own parent is tried, and so on until a
            // match is found or the chain ends.
            var parentUid = Optional.Some(updates.Parent);
            IConfigurableObject domainTreeNode = null;
            while (parentUid.HasValue && domainTreeNode is null) {
                domainTreeNode = _domainObject?.GetItemByUid(parentUid.Value.Uid);
                parentUid = parentUid.Value.Parent;
            }

            // The set is ignored when none of its ancestors is in the domain tree, which includes
            // every set that arrives before the domain exists.
            if (domainTreeNode is null) {
                return;
            }

            switch (domainTreeNode.Type) {
                case DisplayableObjectType.Domain:
                    // The scripts group is found by its localized display name, the same name
                    // addOrUpdateDomainAsync gives it.
                    var nodeGroup = _domainObject.Children.
                        FirstOrDefault(x => x.DisplayName.Equals(StringResources.Scripts_Group));
                    processNodesChanges(nodeGroup, updates);
                    break;

                case DisplayableObjectType.Node:
                    processNodeChildrenChanges((INodeConfigurableObject)domainTreeNode, updates);
                    break;
            }
        }
        /// <summary>
        /// Returns true when the set held a domain unit and was handled. The method contains no
        /// await, so it completes synchronously.
        /// </summary>
        private async Task<bool> addOrUpdateDomainAsync(IUnitsChangeSet changes) {
            // Only the first domain unit in the set is used.
            if (changes.
                    FirstOrDefault(change => change.Current.Type == UnitType.Domain).Current is not IDomainUnitTypeDescriptor domainUnit) {
                return false;
            }

            _rootConfigurableObject.UpdateChildren(updater => {
                // Looking up the domain by uid means a repeated domain change updates the existing
                // node instead of adding a second one.
                _domainObject = _rootConfigurableObject.GetItemByUid(domainUnit.Uid);
                if (_domainObject is null) {
                    _domainObject = new DomainConfigurableObject(domainUnit);
                    _rootConfigurableObject.AddChild(updater, _domainObject);

                    // Built once, together with the domain node; each addGroup call also registers
                    // its group in _rules.
                    _domainObject.AddChildren(new IConfigurableObject[] {
                        addGroup(domainUnit, StringResources.MacroEventRule, DisplayableObjectType.EventRules, true),
                        addGroup(domainUnit, StringResources.MacroCycleRule, DisplayableObjectType.CyclicRules, true),
                        addGroup(domainUnit, StringResources.MacroAutoRule, DisplayableObjectType.AutomaticRules, false),
                        addGroup(domainUnit, StringResources.Scripts_Group, DisplayableObjectType.Script, false)
                    });
                }
                else {
                    _domainObject.Update(domainUnit);
                }
            });

            // Subscribing only at this point guarantees _rules holds all four groups when the
            // first macro snapshot arrives.
            if (_macrosSubscription.Disposable is null) {
                _macrosSubscription.Disposable = _macros.Macros.Connect().Subscribe(doMacrosUpdates);
            }

            return true;
        }

        /// <summary>
        /// domainObject is the scripts group here. Add and Update both go through addOrUpdateNode,
        /// Remove deletes by uid, and other change reasons are skipped.
        /// </summary>
        private void processNodesChanges(IConfigurableObject domainObject, IUnitsChangeSet changes) {
            domainObject.UpdateChildren(updater => {
                foreach (var change in changes) {
                    switch (change.Reason) {
                        case ChangeReason.Add:
                        case ChangeReason.Update:
                            addOrUpdateNode(updater, change, domainObject);
                            break;

                        case ChangeReason.Remove: {
                            var currentUnit = change.Current;
                            var itemObject = domainObject.GetItemByUid(currentUnit.Uid);
                            if (itemObject is not null) {
                                domainObject.RemoveChild(updater, itemObject, true);
                            }
                            break;
                        }
                    }
                }
            });
        }
        private void addOrUpdateNode(ISourceUpdater<IConfigurableObject, Guid> updater,
            Change<IUnitTypeDescriptor, string> change, IConfigurableObject domainObject) {
            var current = change.Current;

            var itemObject = domainObject.GetItemByUid(current.Uid);
            // A uid that is held by an object of some other type also gets a new node object.
            if (itemObject is not NodeConfigurableObject hostConfigObject) {
                hostConfigObject = new NodeConfigurableObject((INodeUnitTypeDescriptor)current);
                hostConfigObject.SetChildCreationAvailability(DisplayableObjectType.ScriptNode, true);
                // The new node is added through its own UpdateChildren call, not through the
                // updater passed in.
                domainObject.UpdateChildren(a => domainObject.AddChild(a, hostConfigObject));

                return;
            }

            hostConfigObject.Update(current);
            // A node that is no longer active keeps its own entry but loses all its script
            // children.
            if (current.Status != EUnitStatus.UnitStatusActive) {
                hostConfigObject.RemoveAllChildren();
            }
        }

        private void processNodeChildrenChanges(INodeConfigurableObject nodeObject, IUnitsChangeSet changes) {
            // Only script units are applied under a node; other unit types in the set are dropped.
            var onlyDeviceChanges = changes.
                Where(change => change.Current.Type == UnitType.Script).
                ToList();

            nodeObject.UpdateChildren(updater => {
                foreach (var item in onlyDeviceChanges) {
                    switch (item.Reason) {
                        case ChangeReason.Add:
                            nodeObject.AddChild(updater, new ScriptConfigurableObject(item.Current));
                            break;

                        case ChangeReason.Update:
                            // Looks the item up by the previous unit's uid; an update for an item
                            // that is not in the tree does nothing.
                            nodeObject.GetItemByUid(item.Previous.Value.Uid)?.Update(item.Current);
                            break;

                        case ChangeReason.Remove: {
                            var itemObject = nodeObject.GetItemByUid(item.Current.Uid);
                            if (itemObject is not null) {
                                nodeObject.RemoveChild(updater, itemObject, true);
                            }
                            break;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Changes are grouped by macro type, and each group goes to its group node. A type with no
        /// entry in _rules makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        private void doMacrosUpdates(IChangeSet<GuiMacro, string> updates) {
            var changesByType = updates.GroupBy(ch => ch.Current.Type);
            foreach (var ch in changesByType) {
                processRulesChanges(_rules[ch.Key], ch);
            }
        }

        /// <summary>
        /// Items are matched by macro Id across parent.GetAllItemCollection rather than by change
        /// key. Update searches with the previous macro's Id, and Remove with the current one's.
        /// </summary>
        private void processRulesChanges(IConfigurableObject parent, IEnumerable<Change<GuiMacro, string>> changes) {
            parent.UpdateChildren(updater => {
                foreach (var change in changes) {
                    switch (change.Reason) {
                        case ChangeReason.Add:
                            parent.AddChild(updater, createConfigObject(change.Current, ConfigurableObjectState.Normal));
                            break;

                        case ChangeReason.Update:
                            parent.GetAllItemCollection().
                                FirstOrDefault(item => item.BusinessObject is GuiMacro macro && macro.Id == change.Previous.Value.Id)?.
                                Update(change.Current);
                            break;

                        case ChangeReason.Remove:
                            var itemObject = parent.GetAllItemCollection().
                                FirstOrDefault(item => item.BusinessObject is GuiMacro macro && macro.Id == change.Current.Id);
                            if (itemObject is not null) {
                                parent.RemoveChild(updater, itemObject, true);
                            }
                            break;
                    }
                }
            });
        }

        private ProgrammingConfigurableObject createConfigObject(GuiMacro macro,
            ConfigurableObjectState state) {
            var uo = new ProgrammingConfigurableObject(macro,
                DisplayableObjectType.Macro, state, _root.DomainName);
            // Computes the initial editing status; later changes arrive through the macro's
            // EditingStatusChanged event.
            uo.UpdateEditingStatus();

            return uo;
        }
        #endregion
    }
}
