using System.Collections.Generic;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.EventFilters;
using NUnit.Framework;

namespace Video.Contracts.Tests
{
    // The device groups of the event filters a board offers.
    public class DeviceFiltersGroupTests
    {
        [Test]
        public void GroupsSortByNumericIdThenDeviceAndKeyOnAllThree()
        {
            var camera10 = new DeviceFiltersGroup("Motion", "10", "Camera 10", null);
            var camera2B = new DeviceFiltersGroup("Motion", "2", "Camera B", null);
            var camera2A = new DeviceFiltersGroup("Tamper", "2", "Camera A", null);
            var groups = new List<DeviceFiltersGroup> { camera10, camera2B, camera2A };

            groups.Sort();
            var filters = new Dictionary<DeviceFiltersGroup, int> { [camera10] = 1, [camera2B] = 2 };

            Assert.That(groups, Is.EqualTo(new[] { camera2A, camera2B, camera10 }));
            Assert.That(filters[new DeviceFiltersGroup("Motion", "10", "Camera 10", null)], Is.EqualTo(1));
            Assert.That(filters.ContainsKey(new DeviceFiltersGroup("Motion", "2", "Camera 10", null)), Is.False);
        }
    }
}
