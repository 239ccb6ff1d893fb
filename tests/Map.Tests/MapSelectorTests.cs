using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapToolbar;
using DRAREREX.System.Map;
using Moq;
using NUnit.Framework;
using BlMap = DRAREREX.BusinessLayer.Model.Map.Map;

namespace Map.Tests
{
    [TestFixture]
    public class MapSelectorTests
    {
        // The map toolbar's selector is made at the window's start (046's MapToolbarExtender), before the
        // manager loads the maps into its collection (SubstituteBy); the loaded maps then become the selector's tabs.
        [Test]
        public void MapsLoadedAfterTheSelectorIsMadeBecomeItsTabs()
        {
            var collection = new MapCollection();
            var manager = new Mock<IMapManager>();
            manager.Setup(m => m.MapCollection).Returns(collection);
            var view = new Mock<IMapSelectorView>();
            IMap[] tabs = null;
            view.Setup(v => v.BuildTabs(It.IsAny<IEnumerable<IMap>>())).Callback<IEnumerable<IMap>>(maps => tabs = maps.ToArray());
            var plan = new BlMap(Guid.NewGuid(), null, null) { Name = "Plan" };
            var city = new BlMap(Guid.NewGuid(), null, null) { Name = "City" };

            using (new MapSystemFactory().CreateMapSelectorController(manager.Object, view.Object))
            {
                collection.SubstituteBy(new IMap[] { plan, city });
            }

            Assert.That(tabs, Is.EqualTo(new IMap[] { plan, city }));
        }
    }
}
