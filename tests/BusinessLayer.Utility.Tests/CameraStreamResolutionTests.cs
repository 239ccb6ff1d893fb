using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.Utility;
using NUnit.Framework;

namespace BusinessLayer.Utility.Tests
{
    /// <summary>
    /// The stream a live connection asks for: a camera's high resolution is its main (high) stream, its low
    /// resolution the sub (low) stream, anything else the automatic choice.
    /// </summary>
    public class CameraStreamResolutionTests
    {
        [Test]
        public void HighAndLowResolutionsAskForTheHighAndLowStreams()
        {
            Assert.That(CameraStreamResolution.High.ToEStream(), Is.EqualTo(EStream.High));
            Assert.That(CameraStreamResolution.Low.ToEStream(), Is.EqualTo(EStream.Low));
            Assert.That(CameraStreamResolution.Auto.ToEStream(), Is.EqualTo(EStream.Auto));
        }
    }
}
