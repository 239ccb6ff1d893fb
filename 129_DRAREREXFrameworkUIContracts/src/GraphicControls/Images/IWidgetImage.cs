/*
 * Disposable image for a widget with several states. SetState selects a state by integer,
 * StatesCount reports how many states exist, and CurrentImage exposes a composite image.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Images {
    public interface IWidgetImage : IUIAHelpTextSupport, IDisposable {
        Size MinSize { get; }
        Size SumSize { get; }
        void SetState(int state);
        int StatesCount { get; }
        ICompositeImage CurrentImage { get; }
        bool IsEmpty { get; }
        bool IsTiled { get; }
        Color Color { get; set; }
    }
}
