using System.Collections.ObjectModel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Controllers;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // The cameras searched: in search mode a camera checked in the object tree joins the cameras the archive
    // search covers and an unchecked one leaves them; outside search the check is the camera's favorite button.
    public class ObjectTreeSearchSelectionTests
    {
        [Test]
        public void TreeChecksEditTheSearchCamerasOnlyInSearchMode()
        {
            var view = new Mock<IVideoMonitorView> { DefaultValue = DefaultValue.Mock };
            view.SetupGet(v => v.MonitoringMode).Returns((MonitorViewMode)MonitoringModeType.Searching);
            var search = new Mock<ISearchFragmentsController>();
            search.SetupProperty(s => s.SelectedCameras, new ObservableCollection<ICameraAdapter>());
            var panel = new Mock<IObjectTreeSidePanel> { DefaultValue = DefaultValue.Mock };
            var controller = new ObjectTreePanelController(Mock.Of<IBusinessLayerProvider>(), view.Object)
            {
                SearchFragmentsController = search.Object
            };
            controller.AddDependedObjectTreePanel(panel.Object, null);
            var camera = Mock.Of<ICameraAdapter>();

            panel.Raise(p => p.CameraCheckedChanged += null, panel.Object, new KeyValueDataEventArgs<ICameraAdapter, bool>(camera, true));
            Assert.That(search.Object.SelectedCameras, Is.EqualTo(new[] { camera }));
            panel.Raise(p => p.CameraCheckedChanged += null, panel.Object, new KeyValueDataEventArgs<ICameraAdapter, bool>(camera, false));
            Assert.That(search.Object.SelectedCameras, Is.Empty);

            view.SetupGet(v => v.MonitoringMode).Returns((MonitorViewMode)MonitoringModeType.Normal);
            panel.Raise(p => p.CameraCheckedChanged += null, panel.Object, new KeyValueDataEventArgs<ICameraAdapter, bool>(camera, true));
            Assert.That(search.Object.SelectedCameras, Is.Empty);
            Mock.Get(view.Object.ChannelCollection).Verify(c => c.CallFavoriteButtonClicked(camera));
        }
    }
}
