using System;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.PermissionsConfigurationDialog
{
    /// <summary>
    /// Интерфейс контрола выбора пользовательской роли из диалога
    /// </summary>
    public interface IUserRolesEditorDialog : IWinFormsControl
    {
        /// <summary>
        /// Идентификаторы выбранных значений
        /// </summary>
        IReadOnlyCollection<Guid> SelectedValues { get; }
    }
}
