/*
 * Base for composite images: subclasses assign Wrapper, and the size, emptiness, portion, cell and
 * name members forward to it, returning empty values, zero sizes, no portions or null cells while
 * Wrapper is null. Dispose runs OnDispose at most once.
 */
using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Images;
using System.Drawing;
using System.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.Images
{
    public abstract class CompositeImage : ICompositeImage
    {
        private bool _disposed;
        protected abstract void OnDispose();

        /// <summary>
        /// Builds a logger with this instance as context on each access.
        /// </summary>
        protected ILogger Log => BaseUtils.Logging.Log.WithContext(this);

        protected CompositeImageWrapper Wrapper { get; set; }

        public bool IsEmpty => Wrapper?.IsEmpty ?? true;
        public Size MinSize => Wrapper?.MinSize ?? Size.Empty;
        public Size SumSize => Wrapper?.SumSize ?? Size.Empty;

        public IEnumerable<ImagePortion> GetPortions(RectangleF bounds) => Wrapper?.GetPortions(bounds) ?? Enumerable.Empty<ImagePortion>();

        public void Dispose()
        {
            if(_disposed)
            {
                return;
            }

            OnDispose();
            _disposed = true;
        }

        public IBitmapWrapper this[int column, int row] => Wrapper?[column, row];

        public string Name => Wrapper?.Name ?? string.Empty;

        /// <summary>
        /// Looks the image up in the resource manager by Name, not in this wrapper's cells; Name is
        /// empty when there is no wrapper.
        /// </summary>
        public IBitmapWrapper GetImage() => WidgetImageResourceManager.Instance.GetImage(Name);
    }
}
