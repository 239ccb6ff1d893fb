namespace DRAREREX.Framework.UI.Controllers
{
    using global::System;
    using global::System.Linq;

    /// <summary>
    /// The older panel's request to restore the previous layouts, one event a monitor that has one. Only the
    /// older top panel (046's root-level TopPanelExtender) listens to it.
    /// </summary>
    public partial class AutoLayoutPanelController
    {
        private EventHandler<RestoreLayoutEventArgs> _openLayoutRequested;

        public event EventHandler<RestoreLayoutEventArgs> OpenLayoutRequested
        {
            add
            {
                // The panel's request is watched only while someone listens.
                if (_openLayoutRequested == null)
                {
                    _autoLayoutPanel.RequestToOpenPreviousLayout += autoLayoutPanel_OpenLayoutRequested;
                }
                _openLayoutRequested += value;
            }
            remove
            {
                _openLayoutRequested -= value;
                if (_openLayoutRequested == null)
                {
                    _autoLayoutPanel.RequestToOpenPreviousLayout -= autoLayoutPanel_OpenLayoutRequested;
                }
            }
        }

        private void autoLayoutPanel_OpenLayoutRequested(object sender, EventArgs e)
        {
            foreach (int monitorNumber in _autoLayoutPanel.PreviousLayoutsData.Keys.ToList())
            {
                _openLayoutRequested?.Invoke(this, new RestoreLayoutEventArgs(monitorNumber));
            }
        }
    }
}
