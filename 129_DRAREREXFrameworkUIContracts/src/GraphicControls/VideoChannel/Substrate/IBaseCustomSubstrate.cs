/*
 * Declares the common contract for substrate widgets. It has a support check against a monitor
 * view mode and channel, and an Activate call that takes a selectable control and channel, with a
 * Deactivate call beside it. Padding can be read, recomputed and announced by an event. It also
 * exposes zoom, immersion and video state buttons, a status border, border bounds and a
 * bottom-border flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.VideoStateSwitcher;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate
{
    public interface IBaseCustomSubstrate : IWidget
    {
        event EventHandler ControlPaddingChanged;

        bool IsModeSupported(MonitorViewMode mode, IVideoChannel channel);

        void Activate(ISelectableControl control, IVideoChannel channel);

        void Deactivate();

        Padding GetControlPadding();

        void UpdateControlPadding();

        IEnumerable<IVideoStateSwitcher> VideoStateSwitchers { get; }

        ISimpleButton ZoomInButton { get; }

        ISimpleButton ZoomOutButton { get; }

        ISimpleButton ImmersionInButton { get; }

        IVideoStateSwitcher VideoStateSwitcher { get; }

        // The status border the older substrates draw themselves (003 CustomSubstrateRenderer).
        StatusBorder StatusBorder { get; }

        Rectangle BorderBounds { get; }

        bool DrawBottomBorder { get; }
    }
}
