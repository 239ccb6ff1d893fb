using System.Linq;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // A camera dragged from the object tree is dropped on an empty cell of the layout being edited. The cell's
    // channel (133 VideoChannel) lets its view take drops and the focus from the start; an empty cell's access (none)
    // never differs from the initial one, so the access setter alone left its view neither a drop target nor selectable.
    [TestFixture]
    public class EmptyCellDropTests
    {
        [Test]
        public void AnEmptyCellsViewTakesDropsAndTheFocus()
        {
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            CallHelper.InitializeMainTaskScheduler();
            var businessLayer = new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock };
            var globalEvents = Mock.Of<IGlobalEvents>();
            var hotKeys = Mock.Of<IHotKeysInputManager>();
            var themes = new ThemeManager { CurrentThemeName = "Client" };
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            ServiceLocator.RegisterInstance(businessLayer.Object);
            ServiceLocator.RegisterInstance(globalEvents);
            ServiceLocator.RegisterInstance(hotKeys);
            try
            {
                var view = new Mock<IVideoChannelView> { DefaultValue = DefaultValue.Mock };
                view.SetupProperty(v => v.AllowDrop);
                view.SetupProperty(v => v.IsFocusable);
                view.Setup(v => v.ContextMenu).Returns(new UIControlsFactory().CreateContextMenu(string.Empty));
                var tuner = new Mock<IVideoChannelAppearanceTuner> { DefaultValue = DefaultValue.Mock };
                tuner.Setup(t => t.CreateAccessRestrictionsFor(It.IsAny<ICameraAdapter>())).Returns(VideoChannelControlAccess.NoAccess);

                new VideoChannel(0, new Mock<IGraphicControlsFactory> { DefaultValue = DefaultValue.Mock }.Object, view.Object,
                    NullCameraAdapter.Instance, tuner.Object, Enumerable.Empty<IVideoFilter>(), MonitorViewMode.LayoutEditing,
                    Mock.Of<ILayoutManager>(), CameraStreamResolution.High);

                Assert.That(view.Object.AllowDrop, Is.True);
                Assert.That(view.Object.IsFocusable, Is.True);
            }
            finally
            {
                ServiceLocator.UnregisterInstance(businessLayer.Object);
                ServiceLocator.UnregisterInstance(globalEvents);
                ServiceLocator.UnregisterInstance(hotKeys);
                ServiceLocator.UnregisterInstance(themes);
            }
        }
    }
}
