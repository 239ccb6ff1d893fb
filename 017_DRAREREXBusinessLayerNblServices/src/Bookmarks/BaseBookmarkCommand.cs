using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using Norvivio.Bl.Bookmarks;

namespace DRAREREX.BusinessLayer.NblServices.Bookmarks
{
    /// <summary>
    /// One bookmark change sent to the server that holds the bookmark's camera, run by the bookmark
    /// observer's command processor. Completed follows a call that returned; Error a call that threw.
    /// </summary>
    public abstract class BaseBookmarkCommand : ICommand
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<BaseBookmarkCommand>();

        protected BaseBookmarkCommand(Bookmark bookmark)
        {
            Bookmark = bookmark;
        }

        public event EventHandler Completed;
        public event EventHandler Error;

        public Bookmark Bookmark { get; }

        /// <summary>
        /// The bookmark the server returned; null until then, and for commands that get none back.
        /// </summary>
        public Bookmark NewBookmark { get; protected set; }

        /// <summary>
        /// The root whose domain has the bookmark's first camera, else the main root.
        /// </summary>
        protected IRootContainer Root { get; private set; }

        public async Task ExecuteAsync(CancellationToken token = default)
        {
            try
            {
                Root = findRoot();
                await ExecuteServiceCommandAsync(token).ConfigureAwait(false);
                Completed?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"{GetType().Name} failed, bookmark.id={Bookmark.Id}");
                Error?.Invoke(this, EventArgs.Empty);
            }
        }

        protected abstract Task ExecuteServiceCommandAsync(CancellationToken token);

        protected void LogTrace(string message)
        {
            Log.Trace($"{GetType().Name}: bookmark.id={Bookmark.Id}. {message}");
        }

        private IRootContainer findRoot()
        {
            var roots = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection;
            var accessPoint = Bookmark.CameraDescriptions?.Descriptions.FirstOrDefault()?.CameraAccessPoint;
            return roots.Roots.Items.FirstOrDefault(root => accessPoint != null && root.DomainComponentCollections != null
                                                            && root.DomainComponentCollections.Cameras.Lookup(accessPoint).HasValue)
                   ?? roots.MainRoot;
        }
    }
}
