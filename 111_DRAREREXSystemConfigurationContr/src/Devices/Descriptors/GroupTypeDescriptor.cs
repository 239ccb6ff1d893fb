/*
 * Describes a device group (a folder in a domain) that the property grid can edit and that is
 * saved by publishing a ChangeGroupsRequest. Name, description and parent live in backing fields
 * until CreateProperties fills the property collection; after that the getters read the collection
 * and the setters always write to it. Save turns the pending state into an add, change or remove
 * request and emits it on SaveChangesRequested, where another component can perform it. Equality
 * uses Uid and Domain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reactive.Subjects;
using Norvivio.Bl.Groups;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Model.Folder;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    public sealed class GroupTypeDescriptor : BaseObjectDescriptor, IEquatable<GroupTypeDescriptor>, IFriendlyNamedObject
    {
        private const int DisplayNamePropertyDescriptorOrder = 0;
        private const int DescriptionPropertyDescriptorOrder = 1;

        /// <summary>
        /// A new group gets a fresh GUID as its Uid and is marked as being created, so its first
        /// save produces an add request.
        /// </summary>
        public GroupTypeDescriptor(string domain, string displayName, string description, string parent)
            : this(Guid.NewGuid().ToString(), domain, displayName, description, parent, true)
        {
        }

        /// <summary>
        /// An existing group, as the domain's folder tree holds it.
        /// </summary>
        public GroupTypeDescriptor(DRAREREX.BusinessLayer.Contracts.Folder.IFolder folder)
            : this(folder.Id, folder.Domain, folder.Name, folder.Description, folder.Parent.HasValue ? folder.Parent.Value.Id : null)
        {
        }

        /// <summary>
        /// Receives one request per Save that has something to send; exposed as
        /// SaveChangesRequested.
        /// </summary>
        private readonly Subject<ChangeGroupsRequest> _saveChangeRequests = new Subject<ChangeGroupsRequest>();

        /// <summary>
        /// Existing folders come through here with isCreating left false, so their saves produce
        /// change or remove requests.
        /// </summary>
        private GroupTypeDescriptor(string uid, string domain, string displayName, string description, string parent,
            bool isCreating = false)
            : base(isCreating, new object())
        {
            Uid = uid;
            Domain = domain;
            // Key is fixed at construction from Uid and Domain; ParentKey is built the same way
            // from the current Parent.
            Key = Folder.GetKey(Uid, Domain);
            _displayName = displayName;
            _description = description;
            _parent = parent;

            // IsRoot is decided once from the initial parent: a null or empty parent makes the
            // group a root, and later Parent changes do not alter it.
            IsRoot = _parent.IsNullOrEmpty();
        }

        public string ParentKey
        {
            get { return Folder.GetKey(Parent, Domain); }
        }

        public string Key { get; private set; }
        public string Uid { get; }
        public string Domain { get; }

        public DisplayId DisplayId
        {
            // Always empty; the setter discards any value.
            get => string.Empty;
            set { }
        }

        public string DisplayName
        {
            get
            {
                // Before the property collection exists, the constructor's value is returned;
                // afterwards the edited property value is returned.
                return IsPropertyCollectionInitialized
                  ? GetPropertyValue<string>(PropertyName.DisplayName)
                  : _displayName;
            }
            set
            {
                SetPropertyValue(PropertyName.DisplayName, value);
            }
        }

        public string Description
        {
            get
            {
                return IsPropertyCollectionInitialized
                  ? GetPropertyValue<string>(PropertyName.Description)
                  : _description;
            }
            set
            {
                SetPropertyValue(PropertyName.Description, value);
            }
        }

        public string Parent
        {
            get
            {
                return IsPropertyCollectionInitialized
                    ? GetPropertyValue<string>(PropertyName.Parent)
                    : _parent;
            }
            set
            {
                // The Parent change is written inside an update section.
                using (var section = CreateUpdateSection())
                {
                    SetPropertyValue(PropertyName.Parent, value);
                }
            }
        }

        public string DisplayIdWithName
        {
            get { return DisplayName; }
        }

        public bool IsRoot { get; }
        private string _displayName;
        private string _description;
        private string _parent;

        public IObservable<ChangeGroupsRequest> SaveChangesRequested
        {
            get { return _saveChangeRequests; }
        }

        public void Save()
        {
            // An unmodified group produces no request at all.
            if (!this.IsModified())
            {
                return;
            }

            var request = new ChangeGroupsRequest();
            if (IsRemoving)
            {
                // A group created and removed before any save was never stored, so nothing is
                // added to the request; it stays empty and nothing is emitted.
                if (!IsCreating)
                {
                    request.RemovedGroups.Add(Uid);
                }
            }
            else
            {
                var group = new Group
                {
                    Parent = Parent,
                    Name = DisplayName,
                    GroupId = Uid,
                    Description = Description
                };
                if (IsCreating)
                {
                    request.AddedGroups.Add(group);
                }
                else
                {
                    request.ChangedGroupsInfo.Add(group);
                }

                // The backing fields take the saved values, and IsCreating is cleared so the next
                // save becomes a change rather than a second add.
                _displayName = group.Name;
                _description = group.Description;
                _parent = group.Parent;
                IsCreating = false;
            }

            if (!request.IsEmpty)
            {
                _saveChangeRequests.OnNext(request);
            }
        }

        #region BaseObjectDescriptor
        protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
        {
            // Properties for this descriptor come only from CreateProperties.
            throw new NotSupportedException();
        }

        protected override void CreateProperties(DynamicData.SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            cache.Edit(updater =>
            {
                // The name and description descriptors receive IsRoot as their last argument.
                AddObjectProperty(updater, PropertyDescriptorFactory.CreateOrderedValuePropertyDescriptor(
                    StringResources.GroupTypeDescriptor_GroupPropertyName,
                    PropertyName.DisplayName, DisplayNamePropertyDescriptorOrder, _displayName, IsRoot));

                AddObjectProperty(updater, PropertyDescriptorFactory.CreateOrderedValuePropertyDescriptor(
                    StringResources.GroupTypeDescriptor_GroupPropertyDescription,
                    PropertyName.Description, DescriptionPropertyDescriptorOrder, _description, IsRoot));

                // Parent is stored as a property with Browsable false, so the grid does not show
                // it while the Parent getter can still read it.
                AddObjectProperty(updater, 
                    ValuePropertyDescriptor.Create(PropertyName.Parent, _parent, new Attribute[]
                    {
                        new BrowsableAttribute(false)
                    }));
            });

            RaisePropertiesInitialized();
        }
        #endregion

        #region IEquatable<GroupTypeDescriptor>
        public override bool Equals(object other)
        {
            return Equals(other as GroupTypeDescriptor);
        }

        public bool Equals(GroupTypeDescriptor other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            // Two descriptors are equal only when both Uid and Domain match.
            return other.Uid == Uid && Domain == other.Domain;
        }

        public override int GetHashCode()
        {
            // Hashing uses Uid alone, which stays consistent with Equals because equal descriptors
            // always share a Uid.
            return Uid.GetHashCode();
        }
        #endregion
    }
}
