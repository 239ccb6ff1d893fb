using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;
using IFileBrowserView = DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser.Older.IFileBrowserView;
using DRAREREX.Framework.UI.WinFormControls.FileBrowser;
using garvito.ngp.BusinessLayer;
using Moq;
using NUnit.Framework;

namespace WinFormControls.Tests
{
    /// <summary>
    /// The remote file browser's listing of a folder.
    /// </summary>
    [TestFixture]
    public class FileBrowserControllerTests
    {
        [Test]
        public void AFolderWhoseFilesCannotBeListedIsStillShownWithItsFolders()
        {
            var sub = Mock.Of<RemoteFolder>(f => f.Name == "sub");
            var root = new Mock<RemoteFolder>();
            root.Setup(f => f.Permissions).Returns(FSPermissions.ReadOnly);
            root.Setup(f => f.Folders.CreateBufferedIterator(null)).Returns(new[] { sub });
            root.Setup(f => f.Files.CreateBufferedIterator(null)).Returns(Enumerable.Range(0, 1).Select<int, RemoteFile>(i => throw new UnauthorizedAccessException()));
            var view = new Mock<IFileBrowserView>();
            List<FileBrowserEntity> shown = null;
            view.Setup(v => v.Reinitialize(It.IsAny<IEnumerable<FileBrowserEntity>>())).Callback<IEnumerable<FileBrowserEntity>>(e => shown = e.ToList());

            new FileBrowserController(view.Object, root.Object, "", false, Mock.Of<IFileBrowserNavigationStrategy>(), "All", "^.*$");

            Assert.That(shown.Select(e => e.Name), Is.EqualTo(new[] { "sub" }));
        }
    }
}
