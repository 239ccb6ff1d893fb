using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using DRAREREX.Reporting.FacePlugin.Contract;
using DRAREREX.Reporting.FacePlugin.Mapping;
using DRAREREX.Reporting.FacePlugin.Models;
using DRAREREX.Reporting.FacePlugin.Models.Api;
using NUnit.Framework;

namespace Reporting.Plugins.Tests
{
    public class FacePluginTests
    {
        [Test]
        public void SearchByPhotoFindsSimilarFacesOfTheCameraThenSortsAndFiltersThem()
        {
            // The proxy's sample face i: camera i % 16, seen i seconds after the start of 1970, photo byte i.
            var proxy = new FaceServiceProxyMock("mock", null);
            var start = new DateTime(1970, 1, 1);
            var request = new RequestInfo
            {
                Uid = Guid.NewGuid(),
                Request = new ProtocolRequest
                {
                    Cameras = new[] { "AAAAAAAA-BBBB-CCCC-DDEF-000000000003" },
                    From = start,
                    To = start.AddSeconds(60),
                    SimilarityThreshold = 0.9,
                    PhotoId = Guid.NewGuid()
                }
            };

            // Photo byte 3: faces 3, 19, 35, 51 of that camera are 1, (255 - 16) / 255, ... alike; 0.9 keeps two.
            proxy.Create(request, new FacePhoto { Image = new byte[] { 3 } });
            var watch = Stopwatch.StartNew();
            while (proxy.GetStatus(request.Uid).State == RequestState.InProgress && watch.Elapsed < TimeSpan.FromSeconds(20))
                Thread.Sleep(10);

            var bySimilarity = new FaceSortOptions { DateOrder = SortOrder.Descending, FaceOrder = SortOrder.Ascending, Criteria = FaceSortCriteria.Similarity };
            var page = proxy.GetFaces(request.Uid, 0, 10, bySimilarity, null);
            var nearlySame = new FaceFilterOptions { Filters = Mapper.GetFaceFilterCriteria("Similarity", "95") };
            var filtered = proxy.GetFaces(request.Uid, 0, 10, bySimilarity, nearlySame);

            Assert.AreEqual(RequestState.Completed, proxy.GetStatus(request.Uid).State);
            Assert.AreEqual(new[] { start.AddSeconds(19), start.AddSeconds(3) }, page.Faces.Select(f => f.Time));
            Assert.AreEqual(1.0, page.Faces[1].Similarity);
            Assert.AreEqual(new[] { start.AddSeconds(3) }, filtered.Faces.Select(f => f.Time));
        }

        [Test]
        public void FilterNamesAndValuesPairByPositionAndAMismatchGivesNoFilter()
        {
            var warning = FaceFilterCriteriaCategory.Warning.ToString();

            // A pair with an empty side is skipped; lists of different length or an unknown name give no filter.
            Assert.AreEqual(new[] { FaceFilterCriteria.Category }, Mapper.GetFaceFilterCriteria("Category,Similarity", warning + ",").Select(f => f.Criterion));
            Assert.IsNull(Mapper.GetFaceFilterCriteria("Category,Similarity", "75"));
            Assert.IsNull(Mapper.GetFaceFilterCriteria("Colour", "red"));
        }

        [Test]
        public void FrameIsGrabbedOnlyFromTheServerOfAListedCamera()
        {
            // The face servers list one camera, camera 3 of the video server 10.0.0.5.
            var grabbedFrom = new System.Collections.Generic.List<string>();
            var face = PluginFamilyTests.Fake<DRAREREX.Reporting.FacePlugin.IFacePluginApi>.Make((name, args) =>
            {
                if (name == "GetCamerasCache")
                    return new CamerasList { Cameras = new[] { new Camera { Id = "1", Name = "Entrance", ConnectionString = "10.0.0.5:3" } } };
                grabbedFrom.Add((string)args[0]);
                return new UploadInfo { PhotoId = Guid.NewGuid() };
            });
            var api = new DRAREREX.Reporting.FacePlugin.Controllers.ApiController(face);
            var time = new DateTime(2024, 1, 1, 12, 0, 0);

            var listed = (ApiResult<UploadInfo>)((System.Web.Mvc.JsonResult)api.GrabAndUploadFrame("10.0.0.5", "3", time)).Data;
            var otherServer = (ApiResult<UploadInfo>)((System.Web.Mvc.JsonResult)api.GrabAndUploadFrame("10.0.0.6", "3", time)).Data;

            Assert.IsTrue(listed.Success);
            Assert.IsFalse(otherServer.Success);
            Assert.AreEqual(new[] { "10.0.0.5" }, grabbedFrom);
        }
    }
}
