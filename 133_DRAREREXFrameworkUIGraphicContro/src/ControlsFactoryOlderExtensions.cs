using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Export;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.GraphicControls.Export;

namespace DRAREREX.Framework.UI.GraphicControls
{
    /// <summary>
    /// The older factory calls (046's root-level TopPanelExtender), served by this part's older builders: the
    /// archive export panel with the export skin and the import panel from <see cref="ArchiveExportPanelBuilder"/>, the skinned
    /// <see cref="SystemToolbar.SystemToolbar"/>.
    /// </summary>
    public static class ControlsFactoryOlderExtensions
    {
        public static IExportPanel CreateArchiveExportPanel(this IGraphicControlsFactory factory)
        {
            return factory.CreateArchiveExportPanel(ArchiveExportPanelBuilder.EXPORT_PANEL_SKIN_ID);
        }

        public static IImportPanel CreateArchiveImportPanel(this IGraphicControlsFactory factory)
        {
            return new ArchiveExportPanelBuilder(factory).BuildImport();
        }

        public static ISystemToolbar CreateSystemToolbar(this IUIControlsFactory factory, string skinId)
        {
            return new SystemToolbar.SystemToolbar(skinId, factory, factory.CreateGraphicControlRenderer());
        }
    }
}
