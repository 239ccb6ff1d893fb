/*
 * Describes a named root folder at a path, with space info that can be set, bindable to an editor.
 */
using System;

using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public interface IRootFolderSpaceInfoDescriptor : IBaseObjectDescriptor, IEditorBindable
    {
        String Name { get; }

        String Path { get; }

        Norvivio.Bl.Config.SpaceInfo SpaceInfo { get; set; }
    }
}
