namespace DRAREREX.System.Configuration.Controllers
{
    using global::System;
    using DynamicData;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// The node as the older devices tab's controllers read it (IConfigurableObject.Older.cs): it is its own displayable
    /// object; children added and removed are told from the first subscription on; a node keeps no defaults of its own
    /// and has no device settings to read back.
    /// </summary>
    public partial class BaseConfigurableObject<T>
    {
        private DataEventHandler<IConfigurableObject> _childAdded;
        private DataEventHandler<IConfigurableObject> _childRemoved;
        private IDisposable _childrenWatch;

        public IDisplayableObject DisplayableObject => this;

        public event EventHandler ChildCreationAvailabilityChanged;

        public event DataEventHandler<IConfigurableObject> ChildAdded
        {
            add { _childAdded += value; watchChildren(); }
            remove { _childAdded -= value; }
        }

        public event DataEventHandler<IConfigurableObject> ChildRemoved
        {
            add { _childRemoved += value; watchChildren(); }
            remove { _childRemoved -= value; }
        }

        public virtual bool WasResetToDefault => false;

        public virtual bool WasEquipmentReset => false;

        public virtual void ResetToDefault(bool resetEquipment)
        {
            throw new NotSupportedException("The node keeps no default settings.");
        }

        public virtual void RequestRemoteSettings(bool needToAsk)
        {
        }

        private void watchChildren()
        {
            if (_childrenWatch != null)
                return;

            _childrenWatch = ChildrenChanged.SkipInitial().Subscribe(changes =>
            {
                foreach (var change in changes)
                {
                    if (change.Reason == ChangeReason.Add)
                        _childAdded?.Invoke(this, new DataEventArgs<IConfigurableObject>(change.Current));
                    else if (change.Reason == ChangeReason.Remove)
                        _childRemoved?.Invoke(this, new DataEventArgs<IConfigurableObject>(change.Current));
                }
            });
            Cleanup.Add(_childrenWatch);
        }
    }
}
