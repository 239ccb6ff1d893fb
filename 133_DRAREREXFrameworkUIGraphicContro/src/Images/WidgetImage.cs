/*
 * Base for multi-state widget images: Wrapper supplies one composite image per state and SetState
 * selects the current one. Sizes come from the first state only. When there are no states or all
 * are empty, sizes, tiling and color report empty values. Dispose runs OnDispose at most once.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Images;
using System.Drawing;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.Images
{
    public abstract class WidgetImage : UIAHelpTextSupport, IWidgetImage
    {
        private int _state;

        private readonly bool _isTiled;
        private bool _disposed;

        protected abstract void OnDispose();

        protected WidgetImageWrapper Wrapper { get; set; }

        /// <summary>
        /// An empty array when no wrapper is set, so the count-based members work without a
        /// wrapper.
        /// </summary>
        protected IReadOnlyList<ICompositeImage> Images => Wrapper?.Images ?? global::System.Array.Empty<CompositeImage>();

        private Color _color = Color.White;

        protected WidgetImage()
        {   
        }

        /// <summary>
        /// Only this constructor sets tiling; images built with the parameterless one are never
        /// tiled.
        /// </summary>
        protected WidgetImage(bool isTiled = false) : this()
        {
            _isTiled = isTiled;
        }

        public Size MinSize => IsEmpty ? Size.Empty : Images[0].MinSize;
        public Size SumSize => IsEmpty ? Size.Empty : Images[0].SumSize;

        public void SetState(int state)
        {
            // Keeps the index within 0 to Count − 1; an empty image always resets it to 0.
            _state = !IsEmpty ? state.FitToInterval(0, Images.Count - 1) : 0;
        }

        public int StatesCount => Images.Count;

        /// <summary>
        /// Falls back to the shared empty composite when no state exists at the current index, e.g.
        /// with no images.
        /// </summary>
        public ICompositeImage CurrentImage => 
            Images.Count > _state 
                ? Images[_state]
                : CompositeEmptyImage.Instance;

        public virtual bool IsEmpty => Images.IsNullOrEmpty() || Images.All(i => i.IsEmpty);
        
        public bool IsTiled => !IsEmpty && _isTiled;

        public Color Color
        {
            get => IsEmpty ? Color.Empty : _color;
            set => _color = value;
        }

        public void Dispose()
        {
            if(_disposed)
            {
                return;
            }

            OnDispose();
            _disposed = true;
        }

        public override HelpText HelpText
        {
            get
            {
                var hlp = base.HelpText;

                hlp.AddValue("State", _state);
                hlp.AddValue("StatesCount", StatesCount);
                hlp.AddValue("IsEmpty", IsEmpty);
                hlp.AddValue("IsTiled", IsTiled);
                hlp.AddValue("Color", Color);
                hlp.AddValue("CurrentImage.ImagesCommonName", CurrentImage?.Name);

                return hlp;
            }
        }
    }
}
