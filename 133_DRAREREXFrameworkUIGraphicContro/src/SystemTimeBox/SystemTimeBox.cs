/*
 * Shows the current local time as the text of a disabled, auto-sized button and refreshes it on
 * each tick of the shared frame timer. The constructor sets the first text and subscribes to the
 * timer's Elapsed event, and Dispose removes that handler before the base disposal, so the timer
 * keeps no reference to a disposed box.
 */
using System;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.Utility.DependencyInjector;


namespace DRAREREX.Framework.UI.GraphicControls.SystemTimeBox
{
    public class SystemTimeBox : CompositeBackgroundButton
    {   
        private readonly IFrameTimer _frameTime;
        private DateTime _lastTime = DateTime.MinValue;

        public SystemTimeBox(string skinId, IGraphicControlsFactory factory, IImageButtonRenderer renderer)
            : base(skinId, factory, renderer)
        {
            IsEnabled = false;
            AutoSize = true;
            Text = DateTime.Now.ToLongTimeString();
            _frameTime = ServiceLocator.GetInstance<IFrameTimer>();
            _frameTime.Elapsed += frameTimer_Elapsed;
        }

        public override void Dispose()
        {
            _frameTime.Elapsed -= frameTimer_Elapsed;
            base.Dispose();
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
        }

        private int getWidestTextWidth()
        {
           return GlobalConsts.WIDEST_TIME_MOMENTS.Max(moment => TextLabel.GetRequiredWidth(moment.ToLongTimeString())) + SimpleButtonStyle.TextMargin.Horizontal + Padding.Horizontal;
        }

        private void frameTimer_Elapsed(object sender, EventArgs e)
        {
            var newTime = DateTime.Now;
            // Any positive gap, even a fraction of a second, rewrites the text; if the system
            // clock moves backwards, the text stays as it is until the clock passes the last shown
            // time again.
            if ((newTime - _lastTime).TotalSeconds > 0)
            {
                _lastTime = newTime;
                Text = newTime.ToLongTimeString();
            }
        }
    }
}
