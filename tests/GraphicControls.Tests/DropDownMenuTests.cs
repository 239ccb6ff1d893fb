using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.DropDownMenu;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    // The layouts tab's menu (its "edit layout" item): a press on the open menu stops there, so the
    // video channel beneath does not take the mouse and the item gets its click.
    [TestFixture]
    public class DropDownMenuTests
    {
        [Test]
        public void PressOnTheMenuDoesNotPassToTheControlsBelow()
        {
            ServiceLocator.RegisterInstance(Mock.Of<IGlobalEvents>());
            try
            {
                var layers = Mock.Of<IGraphicControlLayerFactory>(f => f.GetTopLayer() == Mock.Of<IGraphicControlLayer>());
                var menu = new DropDownMenu(null, layers);
                var press = new ChainedMouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);

                menu.ProcessMouseDown(press);

                Assert.IsTrue(press.Trapped);
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IGlobalEvents>();
            }
        }
    }
}
