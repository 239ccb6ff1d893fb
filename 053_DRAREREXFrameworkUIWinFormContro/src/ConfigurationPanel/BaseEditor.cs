/*
 * Keeps editor property updates from re-entering themselves, using a thread-safe counter.
 * ExecPropertyUpdate runs an action only when no update is already in progress. Once the counter
 * drops, it raises PropertyChanged for the named property. Bindings made through SetBinding write
 * values back to the data source each time the bound control property changes.
 */
namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
    using System;
    using System.Threading;
    using System.Windows.Forms;
    using DRAREREX.Framework.Utility;
    using SysComp = System.ComponentModel;

    public class BaseEditor : ThemeableUserControl, SysComp.INotifyPropertyChanged
    {
        private int _updateCount;
        public event SysComp.PropertyChangedEventHandler PropertyChanged;

        public BaseEditor() {
        }

        public BaseEditor(string skinId) : base(skinId) {
        }

        protected void OnPropertyChanged(string propertyName)
        {
            CallHelper.Call(PropertyChanged, this, propertyName);
        }

        protected virtual Binding SetBinding(ControlBindingsCollection bindings, string propertyName, object dataSource, string dataMember)
        {
            return bindings.Add(propertyName, 
                dataSource, dataMember, false, 
                DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// True while at least one BeginUpdate has not yet been matched by an EndUpdate.
        /// </summary>
        protected bool IsUpdating => _updateCount > 0;

        protected bool BeginUpdate()
        {
            // Interlocked keeps the counter consistent across threads; true only for the outermost
            // call, when the count goes from 0 to 1.
            if (Interlocked.Increment(ref _updateCount) == 1)
                return true;

            return false;
        }

        protected bool EndUpdate()
        {
            // True only when the last outstanding update ends, when the count goes from 1 to 0.
            if (Interlocked.Decrement(ref _updateCount) == 0)
                return true;

            return false;
        }

        protected void ExecPropertyUpdate(Action action, string propertyName)
        {
            // A nested call, for example from a change handler fired by the action itself, is
            // dropped entirely and raises no notification.
            if (IsUpdating) return;
            BeginUpdate();
            try
            {
                action.Invoke();
            }
            finally
            {
                // The counter is released before notifying, so PropertyChanged handlers see
                // IsUpdating as false. The event is raised even when the action throws.
                EndUpdate();
                OnPropertyChanged(propertyName);
            }
        }
    }
}
