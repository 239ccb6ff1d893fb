using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using DynamicData;
using DynamicData.Kernel;
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Base interface for any configuration unit type descriptor.
    /// </summary>
    /// <remarks>
    /// Represents a node of system configuration analyzer, contains information about this node,
    /// provides an opportunity to get access to its structure and manage children if needed and
    /// change properties of the node.
    /// <para>
    /// <b>Thread safety</b>: Instances of this type are not thread safe.
    /// </para>
    /// </remarks>
    public interface IUnitTypeDescriptor : IBaseObjectDescriptor, IUnitPropertyDescriptorFactoryMethod, IFriendlyNamedObject, ITraversable, IDynamicProperties
    {
        /// <summary>
        /// Gets type identifier (unique for a configuration unit within its parent).
        /// </summary>
        string Uid { get; }

        /// <summary>
        /// Gets a configuration unit type.
        /// </summary>
        UnitType Type { get; }

        /// <summary>
        /// Gets a configuration unit access address.
        /// </summary>
        string AccessPoint { get; }

        /// <summary>
        /// Gets a value indicating whether the configuration unit is stripped or not.
        /// </summary>
        /// <remarks>
        /// Configuration unit is stripped when it contains only <see cref="Uid"/>, <see cref="Type"/> and
        /// <see cref="AccessPoint"/> properties set. Stripped unit contains no information about its child
        /// units and properties.
        /// </remarks>
        bool Stripped { get; }

        /// <summary>
        /// Gets a value that uniquely identifies this unit within a configuration.
        /// </summary>
        ValueTuple<string, string> UniqueKey { get; }

        /// <summary>
        /// Gets a collection containing all child configuration units of the configuration unit.
        /// </summary>
        IEnumerable<IUnitTypeDescriptor> Units { get; }

        /// <summary>
        /// Gets configuration unit operations that can be performed to reset it.
        /// </summary>
        IEnumerable<ResetConfigurationOperation> ResetOperations { get; }

        /// <summary>
        /// Gets a value indicating whether this unit is a surrogate.
        /// </summary>
        bool IsSurrogate { get; }

        /// <summary>
        /// Gets a <see cref="UnitType" /> list.
        /// </summary>
        IList<UnitType> FactoryTypes { get; }

        /// <summary>
        /// Gets or sets original descriptor of configuration unin type that is surrogate.
        /// </summary>
        IUnitTypeDescriptor Origin { get; set; }

        /// <summary>
        /// Gets or sets list of category descriptors.
        /// </summary>
        IList<ICategoryDescriptor> Categories { get; set; }

        /// <summary>
        /// Gets a value indicating whether all child configuration units of the configuration unit have been loaded.
        /// </summary>
        EUnitStatus Status { get; }

        /// <summary>
        /// Gets configuration unit`s etag.
        /// </summary>
        string Etag { get; }

        /// <summary>
        /// Gets name of the configuration server that containing the configuration unit.
        /// </summary>
        ConfigName ConfigName { get; }

        /// <summary>
        /// Gets mode of display of the configuration unit.
        /// </summary>
        EUnitDisplayMode DisplayMode { get; }

        /// <summary>
        /// Gets name of domain that contains the configuration unit.
        /// </summary>
        string Domain { get; }

        /// <summary>
        /// Gets a parent of this configuration unit.
        /// </summary>
        Optional<IUnitTypeDescriptor> Parent { get; }

        /// <summary>
        /// Gets a value indicating whether this unit is a root or not.
        /// </summary>
        bool IsRoot { get; }

        /// <summary>
        /// Gets a value indicating whether all child configuration units of the configuration unit should be loaded.
        /// </summary>
        bool ShouldLoadChildren { get; set; }

        /// <summary>
        /// Gets a value indicating whether loading all child configuration units of the configuration unit is in progress.
        /// </summary>
        bool ChildrenLoadPending { get; set; }

        /// <summary>
        /// Gets change configuration requests.
        /// </summary>
        IObservable<ChangeConfigRequest> ChangeConfigRequested { get; }

        /// <summary>
        /// Gets load units requests.
        /// </summary>
        IObservable<LoadStrippedUnitsTask> LoadUnitsRequested { get; }

        /// <summary>
        /// Resets configuration unit.
        /// </summary>
        void ResetUnit(IReadOnlyList<string> operationIds);

        /// <summary>
        /// Observes changes of child units, optionally limited to those matching predicate; a null
        /// predicate passes all children.
        /// </summary>
        IObservable<IChangeSet<IUnitTypeDescriptor, string>> WhenUnitsChanged(Func<IUnitTypeDescriptor, bool> predicate = null); 

        /// <summary>
        /// Gets child units of a configuration unit that have any of the specified types.
        /// </summary>
        /// <param name="unitType">Types of child units to find.</param>
        /// <returns>Child configuration units with the specified types.</returns>
        /// <remarks>
        /// Checks only direct descendants of the configuration unit.
        /// </remarks>
        IUnitTypeDescriptor[] GetUnitsOfType(params UnitType[] unitType);

        /// <summary>
        /// Determines whether a configuration unit have any child of a specified type.
        /// </summary>
        /// <param name="unitType">Types of child units to find.</param>
        /// <returns>True, if child configuration unit with a specified type exists; false otherwise.</returns>
        /// <remarks>
        /// Checks only direct descendants of the configuration unit.
        /// </remarks>
        bool HasUnitsOfType(params UnitType[] unitType);

        /// <summary>
        /// Determines whether a configuration unit have any child units satisfying a conditions represented by a specified predicate.
        /// </summary>
        /// <param name="predicate">The conditions to check it child units against.</param>
        /// <returns>True, if child configuration unit defined by <paramref name="predicate"/> exists; false otherwise.</returns>
        /// <remarks>
        /// Checks only direct descendants of the configuration unit.
        /// </remarks>
        bool HasUnits(Predicate<IConfigUnit> predicate);

        /// <summary>
        /// Determines whether a configuration unit contains a child with a specified uid.
        /// </summary>
        /// <param name="childUnitUid">The uid of the child unit.</param>
        /// <returns>True, if configuration unit containing the unit with the specified uid; false otherwise.</returns>
        /// <remarks>
        /// Checks only direct descendants of the configuration unit.
        /// </remarks>
        bool ContainsUnit(string childUnitUid);

        /// <summary>
        /// Sets that a child unit of a specified unit with the specified uid does not exist for sure.
        /// </summary>
        /// <param name="childUnitUid">The uid of the child unit.</param>
        void SetChildNotFound(string childUnitUid);

        /// <summary>
        /// Updates value of the <see cref="ChildrenLoadPending"/>.
        /// </summary>
        void UpdateChildrenLoading();

        /// <summary>
        /// Gets configuration unit`s parent with the specified configuration unit type.
        /// </summary>
        /// <param name="parentType">Parent to find.</param>
        /// <returns>A parent of the needed type or null if there is no such parent.</returns>
        IUnitTypeDescriptor GetParentOfType(UnitType parentType);

        /// <summary>
        /// Completes when the child units of this unit have been loaded.
        /// </summary>
        Task EnsureChildrenLoaded();

        /// <summary>
        /// Enumerates this unit's subtree, visiting each unit's descendants before moving on to its
        /// siblings.
        /// </summary>
        IEnumerable<IUnitTypeDescriptor> Traverse();

        /// <summary>
        /// Enumerates this unit's subtree level by level, so all direct children come before any
        /// grandchild.
        /// </summary>
        IEnumerable<IUnitTypeDescriptor> TraverseBreadthFirst();

        /// <summary>
        /// Evaluates child units of the configuration unit.
        /// </summary>
        /// <param name="action">Foreach-based actions to perform upon the child units.</param>
        void EvaluateChildren(Action<ConcurrentDictionary<string, IConfigUnit>> action);

        /// <summary>
        /// Updates child units of the configuration unit.
        /// </summary>
        /// <param name="updateAction">The configuration unit source cache updater.</param>
        void UpdateChildren(Action<ISourceUpdater<IUnitTypeDescriptor, string>> updateAction);

        /// <summary>
        /// Updates child units of the configuration unit.
        /// </summary>
        /// <param name="updateAction">The configuration unit source cache updater.</param>
        void UpdateChildren(Action<ISourceUpdater<IUnitTypeDescriptor, string>, ConcurrentDictionary<string, IConfigUnit>> updateAction);

        /// <summary>
        /// Sets children for the configuration unit.
        /// </summary>
        /// <param name="transformFactory">A factory of configuration unit type descriptors.</param>
        void SetChildren(Func<IConfigUnit, IUnitTypeDescriptor> transformFactory);

        /// <summary>
        /// Removes a specified collection of children configuration units for the configuration unit.
        /// </summary>
        /// <param name="children">The child units to remove.</param>
        void RemoveChildren(IEnumerable<IUnitTypeDescriptor> children);

        /// <summary>
        /// Removes a specified child of the configuration unit.
        /// </summary>
        /// <param name="child">The child unit to remove.</param>
        void RemoveChild(IUnitTypeDescriptor child);

        /// <summary>
        /// Updates the configuration unit with a specified configuration unit.
        /// </summary>
        /// <param name="configUnit">A configuration unit to update existing one.</param>
        /// <param name="displayMode">The mode of display of configuration unit.</param>
        void Update(IConfigUnit configUnit, EUnitDisplayMode displayMode = EUnitDisplayMode.VmFull);

        /// <summary>
        /// Saves changes of the configuration unit.
        /// </summary>
        void Save();

        /// <summary>
        /// Copies properties from the source descriptor to this one.
        /// </summary>
        void CopyPropertiesValues(IUnitTypeDescriptor source);

        /// <summary>
        /// Copies property value from the source descriptor to the destination one.
        /// </summary>
        /// <param name="sourceProperty">The source property descriptor.</param>
        void CopyPropertyValue(System.ComponentModel.PropertyDescriptor sourceProperty);

        /// <summary>
        /// Sets the properties of the configuration unit from the given descriptors.
        /// </summary>
        void SetProperties(IList<Norvivio.Bl.Config.PropertyDescriptor> properties);

        /// <summary>
        /// Extends this descriptor with the given extenders; params allows passing any number,
        /// including none.
        /// </summary>
        void Extend(params IObjectDescriptorExtender[] extenders);

        /// <summary>
        /// Fetches the unit's full property set from the server if it has not been fetched yet.
        /// </summary>
        global::System.Threading.Tasks.Task AcquirePropertiesAsync();
    }
}
