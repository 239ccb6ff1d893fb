using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Map.AxiomRenderFramework.Archive;
using NUnit.Framework;

namespace Map.Tests
{
    /// <summary>
    /// The map scene's images come from the client's resource manager through the engine's "Resource" archive.
    /// </summary>
    [TestFixture]
    public class MapResourceArchiveTests
    {
        // Holds named resources; the archive reads only their names and streams.
        private class NamedResources : IResourceManager
        {
            private readonly Dictionary<string, byte[]> _resources;

            public NamedResources(params string[] names) =>
                _resources = names.ToDictionary(n => n, n => new[] { (byte)n.Length });

            public IEnumerable<string> GetListOfResourcesNames() => _resources.Keys;
            public Stream GetResourceStream(string name) => _resources.TryGetValue(name, out var data) ? new MemoryStream(data) : null;
            public bool ContainResource(string name) => _resources.ContainsKey(name);

            public string GetResourceName<T>(T value) where T : Enum => throw new NotSupportedException();
            public ICustomCursors Cursors => throw new NotSupportedException();
            public string AddResource(string name, Bitmap resource, bool isDecompressed = true) => throw new NotSupportedException();
            public void AddStream(string name, Stream stream) => throw new NotSupportedException();
            public void RemoveDecompressedResource(string name) => throw new NotSupportedException();
            public Bitmap GetResource(string name) => throw new NotSupportedException();
            public Bitmap GetResource(string name, out Region region) => throw new NotSupportedException();
            public Bitmap GetResource(string componentName, string name) => throw new NotSupportedException();
            public IBitmapWrapper GetSvgResource(int rasterWidth, int rasterHeight, Color? tuningColor, Color? additionalColor, bool fixSvgRenderByBounds, params Enum[] resources) => throw new NotSupportedException();
            public IBitmapWrapper GetSvgResource(int rasterWidth, int rasterHeight, string resource, Color? tuningColor, Color? additionalColor = null, bool fixSvgRenderByBounds = false) => throw new NotSupportedException();
            public IBitmapWrapper GetSvgResource(Size rasterSize, string resource, Color? tuningColor, Color? additionalColor = null, bool fixSvgRenderByBounds = false) => throw new NotSupportedException();
            public object GetCustomResource(string name, Func<Stream, object> loader) => throw new NotSupportedException();
            public IEnumerable<string> GetListOfComponentResources(string name) => throw new NotSupportedException();
            public Size GetResourceSize(string name) => throw new NotSupportedException();
            public void Dispose() { }
        }

        [TearDown]
        public void UnregisterResources() => ServiceLocator.UnregisterInstance<IResourceManager>();

        // The engine asks for image files: each resource is listed as a .png of its name, a file pattern selects
        // among them, and a listed file opens the resource of its name whatever extension it is asked with.
        [Test]
        public void ResourcesAreListedAsPngFilesAndOpenedByName()
        {
            ServiceLocator.RegisterInstance<IResourceManager>(new NamedResources("MapCamera", "MapCameraAlert", "Toolbar"));
            var archive = (ResourceArchive)new ResourceArchiveFactory().CreateInstance("ResourceManager");

            Assert.That(archive.Find("MapCamera*", true), Is.EquivalentTo(new[] { "MapCamera.png", "MapCameraAlert.png" }));
            var info = archive.ListFileInfo(true).Single(f => f.Filename == "Toolbar.png");
            Assert.That(info.Archive, Is.SameAs(archive));
            Assert.That(archive.Exists("MapCameraAlert.png"), Is.True);
            Assert.That(archive.Exists("Missing.png"), Is.False);
            using (var stream = archive.Open("MapCameraAlert.jpg", true))
                Assert.That(stream.ReadByte(), Is.EqualTo("MapCameraAlert".Length));
        }
    }
}
