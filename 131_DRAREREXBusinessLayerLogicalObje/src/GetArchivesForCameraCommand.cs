/*
 * Loads a camera's archives, excluding replicas, together with its current archive state and
 * default archive. It stores these in properties for the caller to read once Executed fires.
 * Execute works synchronously and hands only the raising of Executed to the UI-thread marshalling
 * helper. ExecuteAsync simply wraps Execute. On an exception, the error is registered and Executed
 * is not raised.
 */
namespace DRAREREX.BusinessLayer.LogicalObjects
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Linq;
    using global::System.Threading;
    using global::System.Threading.Tasks;

    using DRAREREX.BusinessLayer.Utility;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.BaseUtils.Logging;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.Contracts;
    using DRAREREX.Framework.Utility.DependencyInjector;

    using garvito.ngp.BusinessLayer;
    using garvito.ngp.BusinessLayer.Archive;
    using DRAREREX.BusinessLayer.Contracts.Domain.Archive;

    public class GetArchivesForCameraCommand : ICommand
    {
        private readonly ICamera _camera;

        #region ctor
        
        public GetArchivesForCameraCommand(ICamera camera)
        {
            _camera = Guard.ArgumentNotNull(camera, "camera");
        }

        #endregion

        #region Properties

        /// <summary>
        /// Null until an Execute call succeeds far enough to assign it.
        /// </summary>
        public IList<IArchive> Archives { get; private set; }

        public ArchiveState CurrentArchiveState { get; private set; }

        public IArchive DefaultArchive { get; private set; }

        #endregion

        #region Events

        public event EventHandler Executed;

        #endregion

        #region Public functions

        public void Execute()
        {
            try
            {
                // The three assignments happen in order. An exception partway through keeps the
                // values already set and leaves the later ones from the previous run.
                this.Archives = _camera.GetArchivesExceptReplicas().ToList();
                this.CurrentArchiveState = _camera.CurrentArchiveState;
                this.DefaultArchive = _camera.DefaultArchive;
                // Subscribers should read the properties inside their Executed handler, since
                // marshalling may deliver the event after Execute has returned.
                ServiceLocator.GetInstanceOrDefault<ISynchronizeInvoke>().AsyncMarshalToUIThreadIfRequired(
                    () =>
                        {
                            this.Executed.Call(this);
                        });
            }
            catch (Exception ex)
            {
                // The exception is registered and not rethrown, so callers see neither an
                // exception nor Executed.
                Guard.RegisterException(ex, "[GetArchivesForCameraCommand]:Execute finished with exception.");
            }
        }

        /// <summary>
        /// The work happens inside Execute before this returns, so the task is already complete and
        /// the token is ignored.
        /// </summary>
        public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }
        #endregion
    }
}
