namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Reactive.Disposables;
    using System.Windows.Forms;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

    /// <summary>
    /// Editor of one object of type T. The first Bind gives the editor its DataSource and calls
    /// SetBindings; a Bind to another object while bound swaps the DataSource between
    /// OnDataSourceUpdating and OnDataSourceUpdated; Unbind calls ClearBindings and drops the
    /// DataSource. Bindings collects data bindings to remove again, Cleanup the subscriptions to
    /// dispose, both when the bindings are cleared.
    /// </summary>
    public class BaseObjectEditor<T> : BaseEditor, IBaseObjectEditor
        where T : class
    {
        public BaseObjectEditor()
        {
        }

        public BaseObjectEditor(string skinId)
            : base(skinId)
        {
        }

        public T DataSource { get; private set; }

        object IBaseObjectEditor.DataSource => DataSource;

        public Control Control => this;

        protected IList<Binding> Bindings { get; } = new List<Binding>();

        protected CompositeDisposable Cleanup { get; } = new CompositeDisposable();

        public void Bind(object dataSource)
        {
            var newDataSource = (T)dataSource;
            if (DataSource == null)
            {
                DataSource = newDataSource;
                if (DataSource != null)
                {
                    SetBindings();
                }
                return;
            }
            if (ReferenceEquals(DataSource, newDataSource))
            {
                return;
            }
            OnDataSourceUpdating();
            DataSource = newDataSource;
            OnDataSourceUpdated();
        }

        public virtual void Unbind()
        {
            ClearBindings();
            DataSource = null;
        }

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }

        protected virtual void SetBindings()
        {
        }

        protected virtual void ClearBindings()
        {
            removeBindings();
            Cleanup.Clear();
        }

        /// <summary>
        /// The data bindings collected in Bindings still point at the old DataSource, so they go
        /// before it is replaced.
        /// </summary>
        protected virtual void OnDataSourceUpdating()
        {
            removeBindings();
        }

        protected virtual void OnDataSourceUpdated()
        {
        }

        private void removeBindings()
        {
            foreach (var binding in Bindings)
            {
                binding.Control?.DataBindings.Remove(binding);
            }
            Bindings.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Cleanup.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
