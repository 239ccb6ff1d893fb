/*
 * Contract for a disposable notes dialog whose completion raises the notes as a string.
 */
using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Export
{
    public interface IExportNotesDialogController : IDisposable
    {
        event DataEventHandler<string> NotesCompleted;

        void ShowDialog();
    }
}
