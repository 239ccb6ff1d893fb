using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.System.Video.Controllers.Monitor;
using Moq;
using Norvivio.Bl.Layout;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // Slideshow: the monitor pages through the slideshow's layouts; one whose layouts are all gone
    // switches to none, and the monitor goes on.
    public class LayoutSlideshowTests
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        [Test]
        public void SlideshowOfRemovedLayoutsSwitchesToNone()
        {
            var controller = (MonitorController)FormatterServices.GetUninitializedObject(typeof(MonitorController));
            var slideshow = new Slideshow();
            slideshow.LayoutsIds.Add(Guid.NewGuid().ToString());
            slideshow.LayoutsIds.Add(Guid.NewGuid().ToString());
            var layouts = new Mock<ILayoutManager>();
            layouts.SetupGet(m => m.SlideshowLayouts).Returns(new List<Slideshow> { slideshow });
            var provider = Mock.Of<IBusinessLayerProvider>(p => p.LayoutManager == layouts.Object);
            typeof(LayoutMonitorController).GetField("<BusinessLayerProvider>k__BackingField", Any).SetValue(controller, provider);
            controller.CurrentLayout = Mock.Of<ILayout>(l => l.LayoutGuid == Guid.NewGuid());
            typeof(LayoutMonitorController).GetField("_nLayoutPagingActive", Any).SetValue(controller, 0);
            var switched = false;
            controller.LayoutSwitchingRequired += (s, e) => switched = true;

            var paging = Task.Run(() => typeof(LayoutMonitorController).GetMethod("processLayoutPaging", Any).Invoke(controller, null));

            Assert.That(paging.Wait(TimeSpan.FromSeconds(10)), Is.True, "paging never ends");
            Assert.That(switched, Is.False);
        }
    }
}
