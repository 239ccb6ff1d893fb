/*
 * Container widget whose auto-size follows its layout's preferred size.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    /// <summary>
    /// Контейнер, в котором осуществляется расположение виджетов
    /// </summary>
    public class ContainerWidget : UniversalWidget
    {
        /// <inheritdoc />
        protected override void ProcessAutoSize()
        {
            base.ProcessAutoSize();

            // After the base pass, the size is replaced by the layout's preferred size grown by
            // padding plus layout margin; without a layout the base result stands.
            if ( Layout != null )
                Size = Layout.PreferredSize + ( Padding + Layout.Margin ).Size;
        }
    }
}
