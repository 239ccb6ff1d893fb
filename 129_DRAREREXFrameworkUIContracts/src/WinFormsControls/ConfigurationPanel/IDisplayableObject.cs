namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Reactive;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

    /// <summary>
    /// Object shown as a node in the configuration tree, with its state, image keys and descriptor.
    /// </summary>
    public interface IDisplayableObject : INotifyPropertyChanged
    {
        #region Properties
        #region Domain Properties

        /// <summary>
        /// Gets item guid.
        /// </summary>
        Guid Guid { get; }
        
        /// <summary>
        /// Gets or sets displayable name in hierarchic configuration tree.
        /// </summary>
        DRAREREX.Framework.Utility.DisplayId DisplayId { get; set; }

        /// <summary>
        /// Gets or sets displayable name in hierarchic configuration tree.
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Gets item parents displayable name in hierarchic configuration tree.
        /// </summary>
        string FullDisplayName { get; }

        /// <summary>
        /// Gets image list item sub key in the hierarchic configuration tree.
        /// </summary>
        string ImageListSubKey { get; }

        /// <summary>
        /// Check or uncheck tree node.
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// Expand or collapse tree node.
        /// </summary>
        bool IsExpanded { get; set; }

        /// <summary>
        /// Displayable object type "id".
        /// </summary>
        DisplayableObjectType Type { get; }

        /// <summary>
        /// Property descriptor for the grid. Read it only when HasDescriptor is true.
        /// </summary>
        IBaseObjectDescriptor Descriptor { get; }

        bool HasDescriptor { get; }

        /// <summary>
        /// Gets node children load pending
        /// </summary>
        bool ChildrenLoadPending { get; set; }

        /// <summary>
        /// Gets descriptor updated event.
        /// </summary>
        IObservable<IBaseObjectDescriptor> DescriptorUpdated { get; }

        /// <summary>
        /// Gets displayable object update notification.
        /// </summary>
        IObservable<Unit> Updated { get; }
        /// <summary>
        /// Emits the object whose status changed.
        /// </summary>
        IObservable<IConfigurableObject> StatusChanged { get; }
        /// <summary>
        /// Children in the order they are shown in the tree.
        /// </summary>
        IEnumerable<IDisplayableObject> SortedDisplayableChildCollection { get; }
        #endregion Domain Properties

        /// <summary>
        /// Displayable object creation state. 
        /// There are 3 states: removing, adding, normal.
        /// Represents the way tree displays the object.
        /// </summary>
        ConfigurableObjectState CurrentState { get; set; }

        /// <summary>
        /// Determines is the object visible in configuration dialog ot not.
        /// Displayed or invisible.
        /// </summary>
        bool IsVisible { get; set; }

        /// <summary>
        /// Descriptor content changed notification.
        /// </summary>
        IObservable<ObjectPropertyChangedEventArgs> ObjectPropertyChanged { get; }

        /// <summary>
        /// Tree node select arised event.
        /// </summary>
        IObservable<IDisplayableObject> SelectDisplayableObject { get; }
        #endregion Properties

        /// <summary>
        /// Reload object data.
        /// </summary>
        void ResetDescriptorProperties(bool force = false);

        /// <summary>
        /// Check for server is started.
        /// </summary>
        bool IsStarted { get; }

        /// <summary>
        /// The way the object behaves on clipboard data operation like: "Cut, Copy, Paste"
        /// </summary>
        DragDropEffects CopyPasteState { get; set; }
        
        /// <summary>
        /// Raised when CopyPasteState changes.
        /// </summary>
        event EventHandler CopyPasteStateChanged;

        /// <summary>
        /// Gets tree node image key. It reflects the type of the object and its current status.
        /// </summary>
        string StateImageKey { get; }

        /// <summary>
        /// Image key for the node. The prefix and default keys are used to build or replace it.
        /// </summary>
        string ImageKey { get; }

        string ImageKeyPrefix { get; }

        string DefaultImageKey { get; }
        
        bool ChildCreationAvailable { get; }

        /// <summary>
        /// Builds the creation menu asynchronously. The token cancels the build, for example when
        /// the selection changes.
        /// </summary>
        Task<ContextMenuStrip> BuildCreationMenuAsync(CancellationToken token);
        
        IEnumerable<IDisplayableObject> GetAllChildDisplayableObjectCollection();

        /// <summary>
        /// Notifies subscribers that the status changed, so the node is redrawn.
        /// </summary>
        void OnStatusChanged();

        /// <summary>
        /// True while the object is loading its data.
        /// </summary>
        bool IsLoading { get; }
    }
}
