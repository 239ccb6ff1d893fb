using System;
using System.Collections.Generic;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.System.Video.Contracts.Controls.FolderSelector;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Controllers;
using DynamicData;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // Folder selector: the panels above it learn whether its drop-down list is open or closed.
    public class FolderSelectorControllerTests
    {
        [Test]
        public void OpeningAndClosingTheFolderListAreBothReported()
        {
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            CallHelper.InitializeMainTaskScheduler();

            var dropped = false;
            var view = new Mock<IFolderSelectorView> { DefaultValue = DefaultValue.Mock };
            view.Setup(v => v.IsFolderSelectorDroppedDown).Returns(() => dropped);
            var bl = new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock };
            bl.Setup(b => b.Folders).Returns(new SourceCache<IFolder, string>(f => f.Key));
            var controller = new FolderSelectorController(view.Object, bl.Object);
            var reported = new List<bool>();
            controller.DropDownPanelVisibleChanged += (s, e) => reported.Add(e.Data);
            controller.Start();

            dropped = true;
            view.Raise(v => v.DropDownVisibleChanged += null, view.Object, EventArgs.Empty);
            dropped = false;
            view.Raise(v => v.DropDownVisibleChanged += null, view.Object, EventArgs.Empty);

            Assert.That(reported, Is.EqualTo(new[] { true, false }));
            controller.Stop();
        }
    }
}
