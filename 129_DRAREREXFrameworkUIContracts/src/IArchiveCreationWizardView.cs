using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts
{
    /// <summary>
    /// View of the archive creation wizard. Formatting drives requires explicit user confirmation
    /// first.
    /// </summary>
    public interface IArchiveCreationWizardView
    {
        event EventHandler CreationCompleted;
        event EventHandler DiskManagmentUtilityLaunched;
        event EventHandler<FormClosingEventArgs> ViewClosing;

        void AddNewSpaceSelector(IDiskInformation diskInformation);

        /// <summary>
        /// Отображает окно мастера создания архива в модальном режиме.
        /// </summary>
        DialogResult ShowDialog();

        /// <summary>
        /// Скрывает окно мастера создания архива.
        /// </summary>
        void HideDialog();

        /// <summary>
        /// Returns true only when the user agrees to format the drives described in the message.
        /// </summary>
        bool AskUserConfirmationForFormattingDrives(String message);

        void RefreshDiskInformation(IEnumerable<IArchiveStoragePartCreator> partCreators);
    }
}
