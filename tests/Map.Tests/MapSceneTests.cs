using System;
using System.Collections.Generic;
using System.Drawing;
using Axiom.Core;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.Map;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.AxiomRenderFramework;
using NUnit.Framework;

namespace Map.Tests
{
    [TestFixture]
    public class MapSceneTests
    {
        private class TestSceneManager : SceneManager
        {
            public TestSceneManager() : base("test") { }
            public override string TypeName => "MapSceneManager";
        }

        // The map surface draws the map image; the scene's projection reads nothing of it.
        private class NoMapSurface : IMapSurface
        {
            public IMap CurrentMap => null;
            public MapRenderTransform RenderTransform => null;
            public bool IsSmoothZoomInProgress => false;
            public bool IsSmoothZoomAnimationRunning => false;
            public bool IsGeoMap => false;
            public bool IsStarted => false;
            public Size Size { get; set; }
            public PointF Position { get; set; }
            public int MaxZoom => 0;
            public int MinZoom => 0;
            public int Zoom { get; set; }
            public int LayerCount => 0;
            public IEnumerable<string> Layers => new string[0];
            public Rectangle MapDisplayBounds => Rectangle.Empty;
            public IMapProvider MapProvider => null;
            public Dictionary<Guid, IMapProvider> MapProviders { get; } = new Dictionary<Guid, IMapProvider>();
            public IEnumerable<ITile> Tiles => new ITile[0];
            public bool IsAutoZoomRunning => false;
            public event EventHandler PositionChanged;
            public event EventHandler ZoomChanged;
            public event EventHandler SizeChanged;
            public event EventHandler MapSet;
            public event DataEventHandler<Exception> MapSetFailed;
            public event EventHandler RenderTransformChanged;
            public event EventHandler Invalidated;
            public event DataEventHandler<Exception> MapLoadFailed;
            public event EventHandler MapDisplayBoundsChanged;
            public event EventHandler Updated;
            public void Update() { }
            public void SetMap(IMap map, Size mapViewSize) { }
            public void StartDrag(Point mouseDown) { }
            public void Drag(Point mouseCurrent) { }
            public void EndDrag() { }
            public PointF FromLocalToMapPoint(PointF local) => local;
            public PointF FromMapPointToLocal(PointF mapPoint) => mapPoint;
            public void SetZoomForLocalPoint(int zoomValue, Point localPoint) { }
            public PointF GetValidPosition(PointF position) => position;
            public Rectangle GetMapBounds() => Rectangle.Empty;
            public void StopAutoZoomAnimation() { }
            public void StartAutoZoomAnimation(int targetZoom, PointF targetPosition, float animationTime) { }
            public void StartMapProviders() { }
            public void Dispose() { }
        }

        // A point on the viewport plane lands at its pixel offset from the view's centre; one twice as far from the
        // camera lands half as far from the centre (the scene camera's perspective).
        [TestCase(100, 50, 0, 500, 250)]
        [TestCase(100, 50, -1, 450, 275)]
        public void ScenePointProjectsToViewportPixels(double x, double y, double depthsBehindViewport, double pixelX, double pixelY)
        {
            var sceneManager = new TestSceneManager();
            var camera = new Camera { FieldOfView = global::System.Math.PI / 4 };
            var scene = new MapScene(camera, sceneManager, new NoMapSurface(), null);
            scene.SetDimensions(new Size(800, 600), true);
            camera.ParentNode = new SceneNode { Position = scene.DefaultSceneCameraPosition, Orientation = scene.DefaultSceneCameraOrientation };

            var pixels = scene.ProjectPointToViewportPixels(new Vector3(x, y, depthsBehindViewport * scene.CameraToViewportDistance));

            Assert.That(pixels.X, Is.EqualTo(pixelX).Within(1e-6));
            Assert.That(pixels.Y, Is.EqualTo(pixelY).Within(1e-6));
        }

        // A point one depth behind the viewport plane is brought onto the plane along the camera's line of sight: half
        // as far from the centre, at the pixel it showed at (what the markers' labels are placed by).
        [Test]
        public void PointBehindViewportProjectsOntoViewportPlane()
        {
            var camera = new Camera { FieldOfView = global::System.Math.PI / 4 };
            var scene = new MapScene(camera, new TestSceneManager(), new NoMapSurface(), null);
            scene.SetDimensions(new Size(800, 600), true);
            camera.ParentNode = new SceneNode { Position = scene.DefaultSceneCameraPosition, Orientation = scene.DefaultSceneCameraOrientation };
            var point = new Vector3(100, 50, -scene.CameraToViewportDistance);

            var onPlane = scene.ProjectToScreenPlane(point);

            Assert.That(new[] { (double)onPlane.x, (double)onPlane.y, (double)onPlane.z }, Is.EqualTo(new[] { 50.0, 25.0, 0.0 }).Within(1e-6));
            Assert.That(scene.ProjectPointToViewportPixels(onPlane).X, Is.EqualTo(scene.ProjectPointToViewportPixels(point).X).Within(1e-6));
        }

        // A view mode's closing lays the map back about the viewport's bottom edge (its top edge away from the camera)
        // and slides the scene one height down out of the view; opening (no image, so no change bar to meet) brings the
        // map back facing the camera. The camera keeps the defaults SceneCameraUpdateStrategy holds it at; the end of a
        // view mode's transition is told (the map view controller then applies the mode and the change bar's place).
        [Test]
        public void InclineTiltsTheMapAndSlidesTheScene()
        {
            var camera = new Camera { FieldOfView = global::System.Math.PI / 4 };
            var scene = new MapScene(camera, new TestSceneManager(), new NoMapSurface(), null);
            scene.SetDimensions(new Size(800, 600), true);
            camera.ParentNode = new SceneNode { Position = scene.DefaultSceneCameraPosition, Orientation = scene.DefaultSceneCameraOrientation };
            bool? completed = null;
            var transitionsCompleted = 0;
            scene.StateTransitionCompleted += (s, e) => transitionsCompleted++;

            scene.SetIncline(0, 1, true, done => completed = done, true);

            var top = scene.MapSceneNode.DerivedOrientation * new Vector3(0, scene.Height / 2, 0) + scene.MapSceneNode.DerivedPosition;
            var bottom = scene.MapSceneNode.DerivedOrientation * new Vector3(0, -scene.Height / 2, 0) + scene.MapSceneNode.DerivedPosition;
            Assert.That(new[] { (double)bottom.y, (double)bottom.z }, Is.EqualTo(new[] { -scene.Height / 2 - scene.Height, 0 }).Within(1e-6));
            Assert.That(new[] { (double)top.y, (double)top.z }, Is.EqualTo(new[] { -scene.Height / 2 - scene.Height, -scene.Height }).Within(1e-6));
            Assert.That(global::System.Math.Abs((double)camera.ParentNode.Orientation.w), Is.EqualTo(1).Within(1e-6));
            Assert.That(completed, Is.True);
            Assert.That(transitionsCompleted, Is.EqualTo(1), "the map view controller applies the view mode when its transition ends");

            scene.SetIncline(scene.GetCameraIncline(), 0, true, null, true);

            Assert.That(global::System.Math.Abs((double)scene.MapSceneNode.Orientation.w), Is.EqualTo(1).Within(1e-6));
            Assert.That(new[] { (double)scene.MapSceneNode.Position.y, (double)scene.MapSceneNode.Position.z }, Is.EqualTo(new[] { 0.0, 0.0 }).Within(1e-6));
        }

        // A virtual object's billboard shows the widget its map script builds; a script that fails shows nothing on the
        // map and its error in the script editor's preview.
        [Test]
        public void VirtualObjectScriptShowsItsWidgetOrItsError()
        {
            var font = new DRAREREX.Framework.UI.Utility.Theme.ThemeFontName("DejaVu Sans");
            var themes = new DRAREREX.Framework.UI.ThemeManagement.ThemeManager();
            themes.AddNewThemeAndMakeItCurrent("Test", font, font, font, new DRAREREX.Framework.UI.Utility.Theme.ThemeFontRatio(1f), new DRAREREX.Framework.UI.Utility.Theme.ThemeParameter<Size>(new Size(75, 23)));
            var textures = Moq.Mock.Of<DRAREREX.Framework.UI.Contracts.ITextureManager>();
            DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.RegisterInstance<DRAREREX.Framework.UI.Contracts.ThemeManagement.IThemeManager>(themes);
            DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.RegisterInstance(textures);
            try
            {
                var scene = new MapScene(new Camera(), new TestSceneManager(), new NoMapSurface(), null);
                var billboard = new DRAREREX.System.Map.AxiomRenderFramework.Entities.ControlBillboard(scene);

                billboard.UpdateScript("{ \"Type\": \"Stack\" }", null, false);
                Assert.That(billboard.Widget, Is.InstanceOf<DRAREREX.Framework.UI.GraphicControls.UniversalControls.ContainerWidget>());

                billboard.UpdateScript("{ \"Type\": ", null, false);
                Assert.That(billboard.Widget, Is.Null);

                billboard.UpdateScript("{ \"Type\": ", null, true);
                Assert.That(billboard.Widget, Is.InstanceOf<DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label>());
            }
            finally
            {
                DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.UnregisterInstance(textures);
                DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.UnregisterInstance(themes);
            }
        }
    }
}
