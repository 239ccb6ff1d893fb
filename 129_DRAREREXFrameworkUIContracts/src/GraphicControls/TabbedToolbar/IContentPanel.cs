using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar
{
    /// <summary>
    /// Content of a sliding tab panel. These are notifications called by the toolbar, in the order
    /// TabOpening, TabOpened, then TabClosing, TabClosed.
    /// </summary>
    public interface IContentPanel : IWidget
    {
        /// <summary>
        /// Событие возникает перед началом открытия панели вкладки
        /// </summary>
        void TabOpening();

        /// <summary>
        /// Событие возникает после окончания открытия панели вкладки
        /// </summary>
        void TabOpened();

        /// <summary>
        /// Событие возникает перед началом закрытия панели вкладки
        /// </summary>
        void TabClosing();

        /// <summary>
        /// Событие возникает после окончания закрытия панели вкладки
        /// </summary>
        void TabClosed();
    }
}
