/*
 * Builds one shared input-device observer, publishes it through the service locator, and creates a
 * keyboard dispatcher and two mouse dispatchers that all report into that observer. The observer
 * must exist first because each dispatcher receives it in its constructor. Callers ask for a mouse
 * dispatcher per control, and Dispose stops keyboard forwarding before withdrawing the registered
 * instances.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.Component.InputHandling
{
    internal class InputDeviceEventDispatcherFactory : IDisposable
    {

        private readonly GraphicPaneMouseEventDispatcher _graphicPaneMouseEventDispatcher;
        private readonly WinFormsControlMouseEventDispatcher _winFormsControlMouseEventDispatcher;
        private readonly KeyboardEventDispatcher _keyboardEventDispatcher;
        private readonly InputDeviceObserver _inputDeviceObserver;

        public InputDeviceEventDispatcherFactory(IKeyboardDriver keyboardDriver)
        {
            _inputDeviceObserver = new InputDeviceObserver();

            // The same observer object is registered under both interfaces, so consumers of either
            // contract share one instance.
            ServiceLocator.RegisterInstance<IGlobalEvents>(_inputDeviceObserver);
            ServiceLocator.RegisterInstance<IInputDeviceObserver>(_inputDeviceObserver);

            // Constructing the keyboard dispatcher subscribes it to the driver at once, so key
            // events flow from this point on.
            _keyboardEventDispatcher = new KeyboardEventDispatcher(_inputDeviceObserver, keyboardDriver);
            _graphicPaneMouseEventDispatcher = new GraphicPaneMouseEventDispatcher(_inputDeviceObserver);
            _winFormsControlMouseEventDispatcher = new WinFormsControlMouseEventDispatcher(_inputDeviceObserver);

            ServiceLocator.RegisterInstance(_graphicPaneMouseEventDispatcher);
        }

        public IMouseEventDispatcher GetMouseEventDispatcher(Control eventSource)
        {
            // Controls implementing IGraphicPane get the graphic-pane dispatcher; every other
            // control falls back to the WinForms dispatcher.
            if (eventSource is IGraphicPane)
            {
                return _graphicPaneMouseEventDispatcher;
            }

            return _winFormsControlMouseEventDispatcher;
        }

        public void Dispose()
        {
            // Unsubscribing from the driver first keeps key events from reaching the observer
            // while it is being withdrawn.
            _keyboardEventDispatcher.Dispose();
            ServiceLocator.UnregisterAndDispose(_inputDeviceObserver);
            ServiceLocator.UnregisterInstance<GraphicPaneMouseEventDispatcher>();
        }
    }
}
