using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using System;
using System.ComponentModel;
using System.Linq;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Map;
using DRAREREX.System.Map.AxiomRenderFramework;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets;
using DRAREREX.System.Map.Contracts;
using Moq;
using NUnit.Framework;

namespace Map.Tests
{
    [TestFixture]
    public class MapMarkerTests
    {
        // A sensor marker shows the camera's arming only when the sensor hangs on a camera; elsewhere it is armed.
        [Test]
        public void SensorIsArmedAsItsCameraOrAlwaysWithoutOne()
        {
            var sensor = new Mock<IRay>();
            sensor.Setup(s => s.GetCurrentState()).Returns(true);
            sensor.Setup(s => s.IsActivated).Returns(false);
            var camera = new Mock<ICameraAdapter>();
            camera.Setup(c => c.IsArmed).Returns(false);

            var onCamera = sensor.Object.GetSensorState(camera.Object);
            var onDevice = sensor.Object.GetSensorState(new Mock<IComponentAdapter>().Object);

            Assert.That(onCamera.IsArmed, Is.False);
            Assert.That(onDevice.IsArmed, Is.True);
            Assert.That(onCamera.IsTriggered, Is.True);
            Assert.That(onCamera.IsInactive, Is.True);
        }

        // A macro marker set up at first with its buttons hidden (not continuous, disabled) hides its Run button and
        // check box.
        [Test]
        public void MacroMarkerFirstSetUpWithoutButtonsHidesThem()
        {
            var themes = new ThemeManager { CurrentThemeName = "Client" };
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            ServiceLocator.RegisterInstance<IResourceManager>(new ResourceManager(themes));
            try
            {
                var widget = new MacroWidget();
                widget.Setup(false, false, false);

                Assert.That(widget.Controls.OfType<ContainerWidget>().Single().IsVisible, Is.False);
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IResourceManager>();
                ServiceLocator.UnregisterInstance<IThemeManager>();
            }
        }

        // An entity that gives its own style, with none assigned to its billboard, has the billboard take its
        // material from that style on an update.
        [Test]
        public void BillboardUpdateTakesTheEntitysOwnStyle()
        {
            WithScene(scene =>
            {
                var link = new EntityWithBillboard(new StyledEntity(scene), null);
                link.CreateEntity("TransparentBackground");
                link.Update();

                Assert.That(link.Billboard.Material, Is.EqualTo("Styled"));
            });
        }

        // A repeating action unset without stopping the shared timer no longer fires on its ticks.
        [Test]
        public void UnsetRepeatingActionStopsFiringWhileTheTimerRuns()
        {
            var frames = new Mock<IFrameTimer>();
            frames.SetupGet(f => f.IntervalMilliseconds).Returns(1000);
            ServiceLocator.RegisterInstance(frames.Object);
            try
            {
                WithScene(scene =>
                {
                    var entity = new PlainMarkerEntity(scene, Mock.Of<IMarker>());
                    var fired = 0;
                    Action<int> action = n => fired++;
                    entity.SetTimer(action, TimeSpan.FromSeconds(1));
                    entity.SetTimer(action, TimeSpan.FromSeconds(1), false, false);
                    frames.Raise(f => f.Elapsed += null, EventArgs.Empty);

                    Assert.That(fired, Is.Zero);
                });
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IFrameTimer>();
            }
        }

        private static void WithScene(Action<MapScene> body)
        {
            var resources = new Mock<IResourceManager> { DefaultValue = DefaultValue.Mock };
            resources.Setup(r => r.GetListOfResourcesNames()).Returns(new string[0]);
            ServiceLocator.RegisterInstance(resources.Object);
            ServiceLocator.RegisterInstance(Mock.Of<ISynchronizeInvoke>());
            var engine = new AxiomMapRenderEngine(new MapSystemFactory(), Mock.Of<IRenderingContext>(), Mock.Of<IMapAnimationSettings>());
            try
            {
                engine.Initialize();
                body((MapScene)engine.Scene);
            }
            finally
            {
                engine.Dispose();
                ServiceLocator.UnregisterInstance<IResourceManager>();
                ServiceLocator.UnregisterInstance<ISynchronizeInvoke>();
            }
        }

        private class PlainMarkerEntity : MarkerEntity
        {
            public PlainMarkerEntity(MapScene scene, IMarker marker) : base(scene, marker) { }
        }

        private class StyledEntity : SceneEntityBase, IHasStyle
        {
            public StyledEntity(MapScene scene) : base(scene) { }

            public IBillboardStyle GetStyle() => Mock.Of<IBillboardStyle>(s => s.GetMaterialName(It.IsAny<DRAREREX.System.Map.Contracts.Entities.ISceneEntity>()) == "Styled");
        }
    }
}
