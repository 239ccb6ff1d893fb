/*
 * Gives renderers a lazily resolved texture manager, a contextual logger and one
 * CompositeDisposable that collects resources the renderer owns. Textures from CreateTexture are
 * registered in that collection and disposed with the renderer. The by-name and resource helpers
 * only forward to the manager and register nothing, so disposing the renderer does not dispose
 * their textures.
 */
namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
    using global::System;
    using global::System.Reactive.Disposables;

    using DRAREREX.Framework.BaseUtils.Logging;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.DependencyInjector;

    public abstract class BaseGraphicRenderer : IDisposable
    {
        #region Fields

        /// <summary>
        /// Disposing this collection disposes every item added through AddDisposable. Its
        /// IsDisposed flag also serves as the renderer's disposed state.
        /// </summary>
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();

        private ITextureManager _textureManager;

        #endregion

        #region Public Properties

        protected ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);

        /// <summary>
        /// The ?? caches only a non-null result, so if the locator yields null the lookup runs
        /// again on the next access.
        /// </summary>
        protected ITextureManager TextureManager =>
            this._textureManager ?? (this._textureManager = ServiceLocator.GetInstanceOrDefault<ITextureManager>());

        #endregion

        #region Properties

        protected bool IsDisposed => this._cleanup.IsDisposed;

        #endregion

        #region Public Methods and Operators

        protected ITexture CreateTexture()
        {
            var texture = this.TextureManager.Create(false, false);

            this.AddDisposable(texture);

            return texture;
        }

        protected ITexture CreateTextureByName(string name, bool genTexture = false)
        {
            return this.TextureManager.CreateByName(name, genTexture);
        }

        protected ITexture CreateExpiringTextureFromResource(string resourceName, bool shouldBeTiled = false)
        {
            return this.CreateTextureFromResource(resourceName, shouldBeTiled, true);
        }

        protected ITexture CreateTextureFromResource(
            string resourceName,
            bool shouldBeTiled = false,
            bool isExpiringLifetime = false)
        {
            return this.TextureManager.CreateFromResource(resourceName, shouldBeTiled, isExpiringLifetime);
        }

        protected bool TryGetTexture(string name, out ITexture texture)
        {
            return this.TextureManager.TryGetTexture(name, out texture);
        }

        public virtual void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }

            this._cleanup.Dispose();
        }

        #endregion

        #region Methods

        protected void AddDisposable(IDisposable disposable)
        {
            // After disposal the item is not registered, so the caller keeps ownership of it. Null
            // and already-registered items are ignored, so the collection holds each item once.
            if (this.IsDisposed || disposable == null || this._cleanup.Contains(disposable))
            {
                return;
            }

            this._cleanup.Add(disposable);
        }

        #endregion
    }
}
