using System.ComponentModel;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Implements simple refreshable for <see cref="PropertyGrid"/> class.
    /// </summary>
    public sealed class PropertyGridRefreshRequest : IPropertyGridRefreshRequest
    {
        private readonly IComponent _component;

        /// <summary>
        /// Constructor for refresh request class.
        /// </summary>
        /// <param name="component">Will be refreshed if is a Control and has an open handle.</param>
        public PropertyGridRefreshRequest(IComponent component)
        {
            _component = component;
        }

        /// <summary>
        /// Requests refresh.
        /// </summary>
        public void RequestRefresh()
        {
            if (_component is Control control && control.IsHandleCreated)
            {
                // BeginInvoke puts the refresh on the UI thread, so this may be called from any
                // thread. Without a handle nothing happens.
                control.BeginInvoke(new System.Action(() => { control.Refresh(); }));
            }
        }
    }
}
