/*
 * A named texture tied to a video component that counts captures so several users can share it.
 * CaptureTexture and ReleaseTexture move the count with Interlocked. Dispose also releases one
 * reference and disposes the base texture only once the count drops to zero or below. IsExpired
 * stays false while any capture is outstanding.
 */
namespace DRAREREX.Framework.UI.GraphicControls.OpenGL
{
    using global::System.Diagnostics;
    using global::System.Threading;

    using DRAREREX.BusinessLayer.Contracts.Domain.Component;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.Utility;

    using JetBrains.Annotations;

    [UsedImplicitly]
    internal class VideoTexture : Texture, IVideoTexture
    {
        #region Constants

        private const string EMPTY = nameof(EMPTY);

        #endregion

        #region Fields

        private readonly IComponentIdentity _component;

        /// <summary>
        /// Display id used in trace messages; EMPTY is used when the component is null.
        /// </summary>
        private readonly string _componentId;

        private int _refCount;

        #endregion

        #region Constructors

        public VideoTexture(string name, IComponentIdentity component)
            : base(name, true, true)
        {
            this._component = component;
            this._componentId = component?.DisplayId ?? EMPTY;

            this.Log.Trace($"Match texId={this.Id} with component=[id:{this._componentId}, name:{this._component?.Name ?? EMPTY}, displayName:{this._component?.DisplayIdWithName ?? EMPTY}]");
        }

        /// <summary>
        /// Used by Copy: the copy keeps only the component's display id, and its count starts at
        /// zero.
        /// </summary>
        private VideoTexture(string name, IComponentIdentity component, Texture source)
            : base(name, source)
        {
            this._componentId = component?.DisplayId ?? EMPTY;
        }

        #endregion

        #region Properties

        /// <summary>
        /// A captured texture never reports expired, whatever the base says.
        /// </summary>
        public override bool IsExpired => this._refCount == 0 && base.IsExpired;

        #endregion

        #region Public Methods and Operators

        public override ITexture Copy(string name)
        {
            return new VideoTexture(name, this._component, this);
        }

        public void CaptureTexture([NotNull] string stack)
        {
            Interlocked.Increment(ref this._refCount);

            this.Log.Trace($"Capture ref texId={this.Id}, refCount={this._refCount}, stack={stack}");
        }

        public void ReleaseTexture([NotNull] string stack)
        {
            this.Refresh();

            Interlocked.Decrement(ref this._refCount);

            this.Log.Trace($"Release ref texId={this.Id}, refCount={this._refCount}, stack={stack}");
        }

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }

            // Trace label for the release. When tracing is on, the calling frame's type name is
            // prefixed, giving for example "Owner.VideoTexture.Dispose".
            var stack = nameof(VideoTexture) + "."
                                             + nameof(this.Dispose);

            if (this.Log.IsTraceEnabled)
            {
                var frames = new StackTrace(false).GetFrames();
                if (frames != null && frames.Length > 0)
                {
                    var title = frames[1]?.GetMethod()?.DeclaringType?.Name;
                    if (!title.IsNullOrEmpty())
                    {
                        stack = title + "."
                                      + stack;
                    }
                }
            }

            // Example: captured twice, the count is 2. The first Dispose leaves 1 and keeps the
            // texture; the second reaches 0 and disposes the base. An uncaptured texture goes to
            // -1 and is disposed at once.
            if (this.releaseTexture(stack) <= 0)
            {
                base.Dispose();
            }
        }

        #endregion

        #region Methods

        protected override void OnDisposing()
        {
            // Zeroing the count makes IsExpired depend only on the base state from here on.
            Interlocked.Exchange(ref this._refCount, 0);

            this.Log.Trace($"Dispose texId={this.Id}, component[id={this._componentId}]");
        }

        private int releaseTexture(string stack)
        {
            this.Refresh();

            var decrement = Interlocked.Decrement(ref this._refCount);

            this.Log.Trace($"Release ref texId={this.Id}, refCount={this._refCount}, stack={stack}");

            return decrement;
        }

        #endregion
    }
}
