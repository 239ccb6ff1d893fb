using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DynamicData.Kernel;
using Norvivio.Bl.Groups;

namespace DRAREREX.BusinessLayer.Model.Folder
{
    /// <summary>
    /// Helper class that contains a domain of group, its parent and child folder.<br />
    /// Use to store a specific type of branches in a trees.
    /// </summary>
    public partial class Folder : IFolder
    {
        /// <summary>
        /// Children are built on first access, sorted by name, and each keeps this folder as its
        /// parent and shares its domain. Later changes to Group.Groups are not reflected.
        /// </summary>
        private readonly Lazy<List<IFolder>> _folders;
        private readonly IDisposable _cleanUp;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([global::System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;

            if (handler != null)
            {
                CallHelper.Call(new EventHandler((s, e) => handler(this, new PropertyChangedEventArgs(propertyName))), this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Folder"/> class.
        /// </summary>
        /// <param name="name">The name of group.</param>
        /// <param name="group">The group.</param>
        /// <param name="domain">Domain, in which group contained.</param>
        /// <param name="parent">Parent folder of current.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when
        /// - <paramref name="group"/> or<br />
        /// - <paramref name="domain"/> is null.
        /// </exception>
        public Folder(string name, Group group, string domain, Folder parent = null) : this(group, domain, parent)
        {
            // The public constructor overwrites the group's name in place; the private one, used
            // for children, keeps the existing name.
            Group.Name = name;
        }

        private Folder(Group group, string domain, Folder parent = null)
        {
            Domain = Guard.ArgumentNotNull(domain, nameof(domain));
            Group = Guard.ArgumentNotNull(group, nameof(group));
            Parent = parent;
            Key = GetKey(Group.GroupId , Domain);
            // Sorting by name is ordinal-dependent on the default string comparer, so the order of
            // Folders matches Group.Name values.
            _folders = new Lazy<List<IFolder>>(() => Group.Groups.OrderBy(g => g.Name).Select(g => (IFolder)new Folder(g, Domain, this)).ToList());
            _cleanUp = Disposable.Create(() =>
            {
                if (_folders.IsValueCreated)
                {
                    _folders.Value.Clear();
                }
            });
        }

        /// <summary>
        /// Key format is "uid_domain", for example "g1_main". A null or empty uid yields an empty
        /// key regardless of domain.
        /// </summary>
        public static string GetKey(string uid, string domain)
        {
            return !uid.IsNullOrEmpty() ? uid + "_" + domain : "";
        }
        
        /// <summary>
        /// Key is computed once in the constructor, so a later change to Id does not update it.
        /// </summary>
        public string Key { get; }

        /// <summary>Gets the identifier.</summary>
        public string Id
        {
            get { return Group.GroupId; }
            // Changing GroupId changes equality and the hash code, so a folder used as a
            // dictionary or set key must not be given a new Id.
            set { Group.GroupId = value; }
        }

        public string DisplayIdWithName
        {
            get { return Name; }
        }

        /// <summary>
        /// This folder has no display id; the getter always returns an empty one, and the setter
        /// ignores the value.
        /// </summary>
        public DisplayId DisplayId
        {
            get { return (DisplayId)string.Empty; }
            set { }
        }

        /// <summary>Gets the full name of the folder.</summary>
        public string Name
        {
            get { return Group.Name ; }
            // Raises change notifications for both Name and DisplayName, because DisplayName
            // returns the same value.
            private set
            {
                if (Group.Name == value)
                    return;
                Group.Name = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(DisplayName) );
            }
        }

        /// <summary>Gets the description.</summary>
        public string Description
        {
            get { return Group.Description ; }
            set { Group.Description = value; }
        }

        public string DisplayName
        {
            get { return Name; }
            set { Name = value; }
        }

        /// <summary>Gets the parent folder or <c>null</c> if it is a root.</summary>
        public Optional<IFolder> Parent { get; set; }

        /// <summary>Gets the domain of folder.</summary>
        public string Domain { get; }

        /// <summary>Gets a value indicating whether this folder is root.</summary>
        public bool IsRoot
        {
            get { return !Parent.HasValue; }
        }

        /// <summary>Gets a value indicating whether this folder has children.</summary>
        public bool HasChildren
        {
            // Reads the group directly, so it can be true before Folders has been built.
            get { return Group.Groups.Any(); }
        }

        public Group Group { get; }

        public IEnumerable<IFolder> Folders
        {
            get { return _folders.Value; }
        }

        /// <summary>
        /// Enumerates lazily, depth-first, with this folder first. Because it uses a stack,
        /// siblings come out in reverse of the name order used by Folders.
        /// </summary>
        public IEnumerable<IFolder> Traverse()
        {
            yield return this;
            var stack = new Stack<IFolder>(Folders);
            while (stack.Any())
            {
                var next = stack.Pop();
                yield return next;
                foreach (var child in next.Folders)
                {
                    stack.Push(child);
                }
            }
        }

        public void Dispose()
        {
            // Only clears the child list if it was built; children are not disposed.
            _cleanUp.Dispose();
        }

        /// <summary>Determines whether the specified <see cref="IFolder" /> is equal to the current <see cref="IFolder" />.</summary>
        /// <param name="other">The object to compare with the current <see cref="IFolder" />.</param>
        /// <returns><c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.</returns>
        public bool Equals(IFolder other)
        {
            // Equality is by group id and domain only, matching GetHashCode; name and parent are
            // ignored.
            return other != null && (other.Group.GroupId == Group.GroupId && Domain == other.Domain);
        }

        /// <summary>Determines whether the specified object is equal to the current object.</summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns><c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.</returns>
        public override bool Equals(object other)
        {
            return Equals(other as IFolder);
        }

        /// <summary>Serves as a hash function for a particular type. </summary>
        /// <returns>A hash code for the current <see cref="T:System.Object" />.</returns>
        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(Group.GroupId, Domain);
        }
    }
}
