using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Drarerex.FaceService.Contract;
using Drarerex.FaceService.Contract.FaceMetadata;
using Drarerex.FaceService.Contract.Options;
using Drarerex.FaceService.Contract.RequestCriteria;
using Drarerex.FaceService.Contract.Requests;
using Drarerex.FaceService.Mock;
using NUnit.Framework;

namespace Reporting.Data.Tests
{
    public class FaceServiceTests
    {
        [Test]
        public void SearchFindsTheSampleFacesOfTheChosenCameraAndPeriod()
        {
            var service = new FaceService(MockFacesList.generateFaces(), 1000, 1);
            var request = new ProtocolSearch
            {
                Uid = Guid.NewGuid(),
                Criteria = new Criterion[]
                {
                    new Source { Cameras = new[] { "AAAAAAAA-BBBB-CCCC-DDEF-000000000003" } },
                    new TimeRange { From = new DateTime(1970, 1, 1), To = new DateTime(1970, 1, 10) }
                }
            };

            service.Create(request);
            var watch = Stopwatch.StartNew();
            while (service.GetStatus(request.Uid).State == RequestState.InProgress && watch.Elapsed < TimeSpan.FromSeconds(20))
                Thread.Sleep(10);
            var found = service.GetFaces(request.Uid, new[] { MetadataTypes.UserProfile }, 0, 10, FaceSortOptions.Default, null);

            // Sample face i was seen by camera i % 10 at i * 10 hours after the start of 1970.
            Assert.AreEqual(RequestState.Completed, service.GetStatus(request.Uid).State);
            Assert.AreEqual(new[] { "13", "3" }, found.Faces.Select(f => f.GetMetadata<UserProfile>().LastName));
        }
    }
}
