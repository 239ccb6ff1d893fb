/*
 * Hosts one UniversalWidget inside a WinForms UserControl and translates between the two. WinForms
 * paint and resize events drive the widget's Draw and Bounds, and the widget's Invalidated event
 * drives the control's Invalidate. It also supplies a child control that takes focus away from the
 * widget, a tool-tip processor and the restoring of the input context in WndProc. When a registry
 * switch enables it, it also supplies a custom UI Automation provider answered on GETOBJECT
 * messages.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.Portability;
using DRAREREX.Framework.Utility.Win32;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.OpenGL;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.WinFormControls.CustomUIA;
using BaseHelpText = DRAREREX.Framework.Utility.CustomUIA.BaseHelpText;
using HelpText = DRAREREX.Framework.Utility.CustomUIA.HelpText;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// Контейнер для графических контролов на WinForm 
    /// </summary>
    public class WidgetHolder : UserControl, IGraphicPane, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport
    {
        private readonly UniversalWidget             _widget;
        private readonly WinFormsAsContainer_UIAProvider  _dialogUIAProvider;
        private          readonly WinFormsToolTipProcessor _toolTipProcessor;
        /// <summary>
        /// Input context handle captured in OnCreateControl. It stays zero under Unix, which turns
        /// off the re-association in WndProc.
        /// </summary>
        private                   IntPtr                   _imeContext;

        /// <summary>
        /// контрол, который получает фокус при деактивации датчиков
        /// </summary>
        private readonly Control _releaseFocusControl = new FocusReleaserControl();
        
        /// <summary>
        /// Конструктор контейнера.
        /// Запоминает заданный виджет в себе и устанавливает нужные свойства контролу контейнеру, в соответствии с виджетом.
        /// </summary>
        public WidgetHolder(UniversalWidget widget, IGraphicControlLayerFactory factory)
        {
            // The holder adopts the widget's size and position and then moves the widget to (0,0),
            // so the widget's coordinates become relative to the holder. For example, a widget at
            // (40,20) sized 100x50 yields a holder at (40,20) and a widget at (0,0). After that,
            // OnClientSizeChanged keeps the widget's bounds equal to the client area.
            _widget = widget;
            _widget.LayerFactory = factory;
            _widget.Invalidated += onInvalidated;

            _widget.SetPeerContainer(this);
            _toolTipProcessor = new WinFormsToolTipProcessor(this);
            _widget.SetToolTipProcessor(_toolTipProcessor);
        
            Size     = widget.Size;
            Location = widget.Location;
            widget.Location = Point.Empty;

            DoubleBuffered = true;
            
            // Adding the focus-release child here gives ReleaseWinFormsControlFocus a focusable
            // target inside the holder.
            Controls.Add(_releaseFocusControl);

            
            // The provider exists only when the registry switch is on; IsUIAProviderExists,
            // UIAProvider and WndProc all test it for null.
            _dialogUIAProvider = RegistryHelper.IsEnableCustomUIA() ? new WinFormsAsContainer_UIAProvider(this, _widget) : null;
        }

        /// <summary>
        /// Родительский графческий контейнер для графических контролов
        /// </summary>
        public IBaseRootPane RootPane
        {
            get { return _widget; }
        }

        /// <summary>
        /// Перевести программный фокус на контрол, не допускающий получение фокуса
        /// (датчики и др. управляющие подобным образом компоненты)
        /// </summary>
        public void ReleaseWinFormsControlFocus()
        {
            _releaseFocusControl.Focus();
        }

        /// <summary>
        /// Перерисовка виджета
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                // Each paint wraps the supplied Graphics together with the client rectangle and
                // draws the widget with an AlwaysActiveLayerSelector. Drawing errors go to
                // Guard.LogAndFailWithTimeout instead of escaping OnPaint.
                var graphics = new WinFormsGraphics(e.Graphics, ClientRectangle);
                _widget.Draw(graphics, new AlwaysActiveLayerSelector());
            }
            catch (Exception ex)
            {
                Guard.LogAndFailWithTimeout("[WidgetHolder]: Draw error occurred. Source:" + ex.Source + ", message:"+ex.Message);
            }
        }

        /// <summary>
        /// Получение запроса на перерисовку виджета
        /// </summary>
        private void onInvalidated(object sender, EventArgs e)
        {
                   Invalidate();
        }

        /// <summary>
        /// При изменении размера контрола, меняется размер виджета, соответственно заданным координатам
        /// </summary>
        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            _widget.Bounds = ClientRectangle;
        }

        /// <summary>
        /// Перехват системных сообщений
        /// </summary>
        protected override void WndProc(ref Message m)
        {
           // Message 641 with WParam 1 re-associates the saved input context with this window. The
           // message then falls through to the checks below, so it still reaches the base handler.
           if (m.Msg == 641)
           {
               if (m.WParam.ToInt32() == 1)// Received after a successful call to IMM32('ImmAssociateContextEx') 
                   if (_imeContext != IntPtr.Zero)
                       Win32.ImmAssociateContext(Handle, _imeContext);
           }

            // GETOBJECT is answered with the custom provider only when one exists. Every other
            // message, and GETOBJECT without a provider, goes to the base handler.
            if (m.Msg == (int)WM.GETOBJECT && _dialogUIAProvider != null)
            {
                m.Result = AutomationInteropProvider.ReturnRawElementProvider(m.HWnd, m.WParam, m.LParam, _dialogUIAProvider);
            }
            else
                base.WndProc(ref m);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // The context is read here because Handle must exist first; under Unix no call is
            // made.
            _imeContext = PortabilityUtils.IsRunUnderUnix ? IntPtr.Zero : Win32.ImmGetContext(Handle);
        }

        /// <summary>
        /// Возвращает Guid контрола
        /// </summary>
        public Guid ObjectGuid { get { return Guid.Empty; } }

        public bool IsUIAProviderExists => _dialogUIAProvider != null;
        public IFragmentProvider UIAProvider => _dialogUIAProvider;

        public virtual HelpText HelpText => BaseHelpText.Fabric(this);

        /// <summary>
        /// Each access builds a new list whose only entry is the widget.
        /// </summary>
        public virtual List<IUIAProviderSupport> UIAChildControls => new List<IUIAProviderSupport>
                                                                     {
                                                                         _widget
                                                                     };

        /// <summary>
        ///  <seealso cref="IUIAProviderSupport.UIAName"/>
        /// </summary>
        public virtual string UIAName => null;
        
        /// <summary>
        ///  <seealso cref="IUIAProviderSupport.UIAAutomationId"/>
        /// </summary>
        public virtual string UIAAutomationId => null;
        
        /// <summary>
        /// Only the tool-tip processor created in the constructor is disposed here, and only during
        /// managed disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _toolTipProcessor?.Dispose();
            }
            
            base.Dispose(disposing);
        }

    }
}
