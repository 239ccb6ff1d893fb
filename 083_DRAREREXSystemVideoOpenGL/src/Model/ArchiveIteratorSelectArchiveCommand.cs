/*
 * Tells a source-to-monitor binding to select a given archive and logs before the call.
 * ExecuteAsync runs Execute synchronously and returns an already completed task. An
 * ObjectDisposedException from the binding is ignored silently, and any other exception is logged
 * instead of rethrown, so callers get no exception from the selection.
 */
using System;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.Logging;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.OpenGL.Model
{
    /// <summary>
    /// Команда для выбора архива.
    /// </summary>
    public class ArchiveIteratorSelectArchiveCommand : ICommand
    {
        private readonly ISourceToMonitorBinding _binding;
        private readonly IArchive _archive;

        /// <summary>
        /// Инициализирует экземпляр <see cref="ArchiveIteratorSelectArchiveCommand"/>.
        /// </summary>
        /// <param name="binding">Привязка потока видеоданных к видеоканалу.</param>
        /// <param name="archive">Объект для выбора.</param>
        public ArchiveIteratorSelectArchiveCommand(ISourceToMonitorBinding binding, IArchive archive)
        {
            // Neither argument is checked; a null binding shows up in Execute as a caught and
            // logged exception.
            _binding = binding;
            _archive = archive;
        }

        /// <summary>
        /// Выполнение команды.
        /// </summary>
        public global::System.Threading.Tasks.Task ExecuteAsync(global::System.Threading.CancellationToken token = default) { Execute(); return global::System.Threading.Tasks.Task.CompletedTask; }

        public void Execute()
        {
            try
            {
                Log.Info("[ArchiveIteratorSelectArchiveCommand]: Select archive");
                _binding.SelectArchive(_archive);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "[ArchiveIteratorSelectArchiveCommand]: Can't select archive");
            }
        }
    }
}
