/*
 * Declares a node of the configuration tree. A node wraps a business object and has a settable
 * parent and a set of children whose changes stream out as DynamicData change sets keyed by Guid.
 * Edits are applied through a returned Task or cancelled. Each child add and remove has an
 * overload that takes an ISourceUpdater, the same type UpdateChildren hands to its action, so
 * these overloads fit inside one UpdateChildren call. Lookups by Guid, unit uid and
 * DisplayableObjectType, ancestor and parent-of-type walks, and GetRoot link every node to an
 * IRootConfigurableObject.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Reactive.Disposables;
    using System.Threading.Tasks;

    using BusinessLayer.Contracts.LogicalObjects;
    using DynamicData;
    using DynamicData.Binding;

    using Utility;

    public partial interface IConfigurableObject : IDisplayableObject, INotifyPropertyChanged, ISupportEditingStatus, ITraversable, ICancelable
    {
        event EventHandler SettingsUpdated;

        bool ShouldLoadChildren { get; set; }

        object BusinessObject { get; }

        IEnumerable<IConfigurableObject> Children { get; }

        int ChildrenCount { get; }

        /// <summary>
        /// Changes are keyed by each child's Guid, the same key GetItemByGuid and
        /// GetItemOrParentOfType take.
        /// </summary>
        IObservable<IChangeSet<IConfigurableObject, Guid>> ChildrenChanged { get; }

        IConfigurableObject Parent { get; set; }

        IEnumerable<IConfigurableObject> GetAncestors();

        bool IsAncestor(IConfigurableObject parent);

        void SetChildCreationAvailability(DisplayableObjectType type, bool isAllowed);

        void UpdateChildCreationAvailability();

        /// <summary>
        /// Returns a Task, so callers that need the changes applied must await it before going on.
        /// </summary>
        Task ApplyChanges(IApplyChangesProgressTracker progressTracker);

        void UpdateSettings();

        void CancelChanges();

        IEnumerable<ResetConfigurationOperation> GetResetOperations();

        void RemoveFromParent();

        /// <summary>
        /// resetParent defaults to true in every removal overload that declares it.
        /// </summary>
        void RemoveChild(IConfigurableObject configurableObject, bool resetParent = true);

        void RemoveChild(ISourceUpdater<IConfigurableObject, Guid> updater, IConfigurableObject configurableObject, bool resetParent = true);

        void RemoveChildren(IEnumerable<IConfigurableObject> children, bool resetParent = true);

        void RemoveChildren(ISourceUpdater<IConfigurableObject, Guid> updater, IEnumerable<IConfigurableObject> children, bool resetParent = true);

        void RemoveAllChildren();

        void RemoveChildrenBy(DisplayableObjectType[] types);

        void AddChild(IConfigurableObject configurableObject);

        void AddChild(ISourceUpdater<IConfigurableObject, Guid> updater, IConfigurableObject configurableObject);

        void AddChildren(IEnumerable<IConfigurableObject> configurableObjects);

        /// <summary>
        /// The action receives a DynamicData source updater, which is the type the updater-taking
        /// AddChild and RemoveChild overloads accept.
        /// </summary>
        void UpdateChildren(Action<ISourceUpdater<IConfigurableObject, Guid>> updateAction);

        bool MatchByUid(string uid);

        IConfigurableObject GetItemByGuid(Guid guid);

        IConfigurableObject GetItemByUid(string unitUid);

        IEnumerable<IConfigurableObject> GetAllItemCollection();

        IConfigurableObject GetParentOfType(DisplayableObjectType type, bool root = false);

        IConfigurableObject GetParentOfTypes(DisplayableObjectType[] types, bool root = false);

        IConfigurableObject ThisOrParent(DisplayableObjectType type);

        bool Equals(IConfigurableObject other);

        /// <summary>
        /// The count is passed by ref, so the result comes back through the caller's own variable
        /// rather than as a return value.
        /// </summary>
        void CountModifiedObjects(ref int totalChildren);

        bool IsAnyRemoving();

        void Update(object businessObject);

        /// <summary>
        /// The returned root adds lookups by uid scoped to a parent, a cache, and Connect for the
        /// change-set stream.
        /// </summary>
        IRootConfigurableObject GetRoot();

        IConfigurableObject GetItemOrParentOfType(Guid guid, DisplayableObjectType type);

        IEnumerable<IConfigurableObject> GetItemCollectionBy(DisplayableObjectType displayableType);

        IEnumerable<IConfigurableObject> GetItemCollectionByUid(string unitUid);

        string GetUnitUid();
    }
}
