/*
 * A task collection that calls the supplied callback after every insert, replace, remove and
 * clear. The callback runs after the base change, so it sees the new contents. Add, Insert,
 * indexer assignment, Remove and Clear all pass through these overrides.
 */
using System.Collections.ObjectModel;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Scheduling.Mock
{
    internal class TaskCollection : Collection<ITask>
    {
        public TaskCollection(TaskCollectionChanged changed)
        {
            Changed = changed;
        }

        protected override void InsertItem(int index, ITask newItem)
        {
            // Changing the collection first and notifying second means a handler that reads the
            // tasks sees the item already in place.
            base.InsertItem(index, newItem);
            onChanged();
        }

        protected override void SetItem(int index, ITask newItem)
        {
            var oldItem = this.Items[index];
            base.SetItem(index, newItem);
            onChanged();
        }

        protected override void RemoveItem(int index)
        {
            var oldItem = this.Items[index];
            base.RemoveItem(index);
            onChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            onChanged();
        }

        private void onChanged()
        {
            // The callback is optional; a null delegate simply skips notification.
            if (Changed != null)
                Changed();
        }

        public delegate void TaskCollectionChanged();

        TaskCollectionChanged Changed;
    }
}
