using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Map;
using DRAREREX.System.Map.AxiomRenderFramework;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using Moq;
using NUnit.Framework;

namespace Map.Tests
{
    [TestFixture]
    public class MapCameraMarkerTests
    {
        // A camera on a plan map: the render engine sets up its theme, and the camera's marker stands on the plan's image
        // plane with its sector (a copy of the theme's FieldOfView material in the state's colour) and the link-line dots
        // of its state from that theme (green when not armed).
        [Test]
        public void CameraMarkerOnPlanMapTakesItsDotsFromTheTheme()
        {
            var resources = new Mock<IResourceManager> { DefaultValue = DefaultValue.Mock };
            resources.Setup(r => r.GetListOfResourcesNames()).Returns(new string[0]);
            resources.Setup(r => r.GetCustomResource(It.Is<string>(n => n.StartsWith("Map.Entities.VideoCamera.")), It.IsAny<Func<Stream, object>>()))
                .Returns((string name, Func<Stream, object> load) => load(new MemoryStream(global::System.Text.Encoding.UTF8.GetBytes(
                    "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"40\" height=\"50\"><rect width=\"40\" height=\"50\"/></svg>"))));
            ServiceLocator.RegisterInstance(resources.Object);
            ServiceLocator.RegisterInstance(Mock.Of<ISynchronizeInvoke>());
            ServiceLocator.RegisterInstance(Mock.Of<IFrameTimer>());
            var factory = new MapSystemFactory();
            var engine = new AxiomMapRenderEngine(factory, Mock.Of<IRenderingContext>(), Mock.Of<IMapAnimationSettings>());
            try
            {
                engine.Initialize();
                var scene = (MapScene)engine.Scene;
                var plan = new MemoryStream();
                using (var bitmap = new Bitmap(640, 480))
                    bitmap.Save(plan, ImageFormat.Png);
                var map = factory.CreateMap(Guid.NewGuid(), "Plan", string.Empty, string.Empty, "Plan", "plan.png",
                    ImageType.Bitmap, 640, 480, factory.CreateMapImageBufferLoader(plan));
                scene.MapSurface.SetMap(map, new Size(800, 600));
                scene.SetDimensions(new Size(800, 600), true);
                scene.CreateInterior(false, null);
                scene.MapPlane.UpdateMap();

                var marker = new VideoCameraMarker("1", new Vector3(0.5, 0.5, 0), new VideoCameraFieldOfView());
                var camera = (VideoCameraMarkerEntity)scene.CreateCameraMarkerEntity(map, marker, false);

                Assert.That(scene.GetEntities<VideoCameraMarkerEntity>().Single(), Is.SameAs(camera));
                Assert.That(camera.Parent, Is.SameAs(scene.MapPlane.MapImages["Plan"].ChildrenHolder));
                Assert.That(camera.CameraSector2.Material, Does.StartWith("FieldOfView"));
                var dots = camera.GetImageForLinkLine();
                Assert.That(dots.Size, Is.EqualTo(new Size(8, 8)));
                Assert.That(dots.GetPixel(4, 4).ToArgb(), Is.EqualTo(Color.Green.ToArgb()));

                // The marker's billboard takes its widget's size (the marker image), and the pointer grabs it there.
                camera.Update();
                var billboard = (ControlBillboard)camera.Link.Billboard;
                Assert.That(billboard.Size, Is.EqualTo((SizeF)billboard.Widget.Size));
                Assert.That(billboard.Size.IsEmpty, Is.False);
                var normal = billboard.Plane.Normal;
                var target = billboard.ToAbsolutePosition(new Vector3(0, billboard.Height / 2, 0));
                Assert.That(camera.Link.IntersectsWith(new Ray(target + normal * 1000, -normal)).Hit, Is.True);
            }
            finally
            {
                engine.Dispose();
                ServiceLocator.UnregisterInstance<IResourceManager>();
                ServiceLocator.UnregisterInstance<ISynchronizeInvoke>();
                ServiceLocator.UnregisterInstance<IFrameTimer>();
            }
        }

        // In the client the camera markers' pictures come from its theme (098 Client.thm, whose ResourceManager
        // skin holds the Map.Entities.VideoCamera SVGs); a marker drawn from them has a size the pointer can grab.
        [Test]
        public void CameraMarkerTakesItsSizeFromTheClientTheme()
        {
            var resources = new ResourceManager(new ThemeManager { CurrentThemeName = "Client" });
            ServiceLocator.RegisterInstance<IResourceManager>(resources);
            ServiceLocator.RegisterInstance(Mock.Of<ISynchronizeInvoke>());
            ServiceLocator.RegisterInstance(Mock.Of<IFrameTimer>());
            var factory = new MapSystemFactory();
            var engine = new AxiomMapRenderEngine(factory, Mock.Of<IRenderingContext>(), Mock.Of<IMapAnimationSettings>());
            try
            {
                engine.Initialize();
                var scene = (MapScene)engine.Scene;
                var plan = new MemoryStream();
                using (var bitmap = new Bitmap(640, 480))
                    bitmap.Save(plan, ImageFormat.Png);
                var map = factory.CreateMap(Guid.NewGuid(), "Plan", string.Empty, string.Empty, "Plan", "plan.png",
                    ImageType.Bitmap, 640, 480, factory.CreateMapImageBufferLoader(plan));
                scene.MapSurface.SetMap(map, new Size(800, 600));
                scene.SetDimensions(new Size(800, 600), true);
                scene.CreateInterior(false, null);
                scene.MapPlane.UpdateMap();

                var camera = (VideoCameraMarkerEntity)scene.CreateCameraMarkerEntity(map,
                    new VideoCameraMarker("1", new Vector3(0.5, 0.5, 0), new VideoCameraFieldOfView()), false);
                camera.Update();

                var billboard = (ControlBillboard)camera.Link.Billboard;
                Assert.That(billboard.Size.Width, Is.GreaterThan(0));
                Assert.That(billboard.Size.Height, Is.GreaterThan(0));
            }
            finally
            {
                engine.Dispose();
                ServiceLocator.UnregisterInstance<IResourceManager>();
                ServiceLocator.UnregisterInstance<ISynchronizeInvoke>();
                ServiceLocator.UnregisterInstance<IFrameTimer>();
                resources.Dispose();
            }
        }

        // With the map in edit mode, a camera marker dragged by its picture moves on the plan (the press meets
        // the marker's billboard first and goes on along the chain to the marker, whose drag takes it).
        [Test]
        public void CameraMarkerDraggedInEditModeMovesOnThePlan()
        {
            var resources = new ResourceManager(new ThemeManager { CurrentThemeName = "Client" });
            ServiceLocator.RegisterInstance<IResourceManager>(resources);
            ServiceLocator.RegisterInstance(Mock.Of<ISynchronizeInvoke>());
            ServiceLocator.RegisterInstance(Mock.Of<IFrameTimer>());
            var factory = new MapSystemFactory();
            var engine = new AxiomMapRenderEngine(factory, Mock.Of<IRenderingContext>(), Mock.Of<IMapAnimationSettings>());
            try
            {
                engine.Initialize();
                var scene = (MapScene)engine.Scene;
                var plan = new MemoryStream();
                using (var bitmap = new Bitmap(640, 480))
                    bitmap.Save(plan, ImageFormat.Png);
                var map = factory.CreateMap(Guid.NewGuid(), "Plan", string.Empty, string.Empty, "Plan", "plan.png",
                    ImageType.Bitmap, 640, 480, factory.CreateMapImageBufferLoader(plan));
                map.Size = new Vector3(640, 480, 0);
                scene.MapSurface.SetMap(map, new Size(800, 600));
                scene.SetDimensions(new Size(800, 600), true);
                scene.CreateInterior(false, null);
                scene.MapPlane.UpdateMap();
                var marker = new VideoCameraMarker("1", new Vector3(0, 0, 0), new VideoCameraFieldOfView());
                var camera = (VideoCameraMarkerEntity)scene.CreateCameraMarkerEntity(map, marker, false);
                camera.Update();

                scene.IsEditMode = true;
                var billboard = (ControlBillboard)camera.Link.Billboard;
                var grab = scene.ConvertPositionToLocal(billboard.ToAbsolutePosition(new Vector3(0, billboard.Height / 2, 0)));
                var mouse = (DRAREREX.Framework.UI.Contracts.GraphicControls.IMouseSupport)scene;
                mouse.ProcessMouseDown(new ChainedMouseEventArgs(MouseButtons.Left, 1, grab.X, grab.Y, 0));
                mouse.ProcessMouseMove(new ChainedMouseEventArgs(MouseButtons.Left, 0, grab.X + 40, grab.Y, 0));
                mouse.ProcessMouseUp(new ChainedMouseEventArgs(MouseButtons.Left, 1, grab.X + 40, grab.Y, 0));

                Assert.That((double)marker.RelativePosition.x, Is.GreaterThan(0d));
                Assert.That(marker.EditingStatus, Is.EqualTo(EditingStatus.Changed));
            }
            finally
            {
                engine.Dispose();
                ServiceLocator.UnregisterInstance<IResourceManager>();
                ServiceLocator.UnregisterInstance<ISynchronizeInvoke>();
                ServiceLocator.UnregisterInstance<IFrameTimer>();
                resources.Dispose();
            }
        }
    }
}
