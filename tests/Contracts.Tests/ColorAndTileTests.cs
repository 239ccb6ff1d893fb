using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer.Collections;
using DRAREREX.Framework.UI.Utility;
using NUnit.Framework;
using HsvColor = Norvivio.Bl.Primitive.HsvColor;

namespace Contracts.Tests
{
    /// <summary>
    /// The colour picker's HSV helpers (wheel bitmap, RGB round trip, hue arc), the tracked-object collector that
    /// reads HSV and temperature, and the tile images of the map.
    /// </summary>
    [TestFixture]
    public class ColorAndTileTests
    {
        [Test]
        public void ColourWheelIsRedToTheRightAndClearOutside()
        {
            Bitmap wheel = new HsvCircleBitmap(0, 360, 0, 1).Bitmap;

            // 79 px right of the centre: hue 0, saturation 79/80, full value.
            Assert.AreEqual(Color.FromArgb(255, 255, 3, 3), wheel.GetPixel(159, 80));
            Assert.AreEqual(0, wheel.GetPixel(0, 0).A);
        }

        [Test]
        public void RgbGoesToHsvAndBack()
        {
            HsvColor cyan = new RgbColor(0, 255, 255).ToHsv();

            Assert.AreEqual(180.0, cyan.Hue, 1e-9);
            Assert.AreEqual(Color.FromArgb(255, 0, 255, 255), cyan.ToColor());
        }

        [Test]
        public void HueRangeTakesTheShortArc()
        {
            double min = 350, max = 10;
            HsvColor.CorrectHueToShortArc(ref min, ref max);
            Assert.AreEqual(new[] { 350.0, 370.0 }, new[] { min, max });

            min = 100;
            max = 200;
            HsvColor.CorrectHueToShortArc(ref min, ref max);
            Assert.AreEqual(new[] { 100.0, 200.0 }, new[] { min, max });
        }

        [Test]
        public void VmdaCollectorKeepsColourAndTemperatureAndDropsVanishedObjects()
        {
            var collector = new VmdaCollector();
            var values = new Dictionary<string, object>
            {
                { "objectId", 7 }, { "appeared", (sbyte)1 },
                { "left", 0.1 }, { "top", 0.2 }, { "right", 0.3 }, { "bottom", 0.4 },
                { "hsvH", 120.0 }, { "hsvS", 0.5 }, { "hsvV", 1.0 },
                { "temperatureValue", 36.6 }, { "temperatureUnit", 0 }
            };
            collector.Load(new Reader(AppDataFrameType.KeyFrame, new AppDataObject { ClassName = "vmda_object", Values = values }));

            VmdaObject obj = collector.Objects.Single();
            Assert.AreEqual(7, obj.Id);
            Assert.AreEqual(new HsvColor(120, 0.5, 1), obj.Hsv);
            Assert.AreEqual(36.6, obj.Temperature.Value);

            var gone = new Dictionary<string, object> { { "objectId", 7 }, { "appeared", (sbyte)0 } };
            collector.Load(new Reader(AppDataFrameType.Differential, new AppDataObject { ClassName = "vmda_object", Values = gone }));
            Assert.IsEmpty(collector.Objects);
        }

        [Test]
        public void SkeletonJoinsEachEyeToTheEarOfItsSide()
        {
            var collector = new HumanBoneCollector();
            var values = new Dictionary<string, object>
            {
                { "objectId", 1 }, { "leftEye_X", 1f }, { "leftEye_Y", 0f }, { "leftEar_X", 2f }, { "leftEar_Y", 0f },
                { "rightEye_X", -1f }, { "rightEye_Y", 0f }, { "rightEar_X", -2f }, { "rightEar_Y", 0f }
            };
            collector.Load(new Reader(AppDataFrameType.KeyFrame, new AppDataObject { ClassName = "human_bone_object", Values = values }));

            Assert.That(collector.Objects.Single().Segments.Select(s => s.End.X - s.Start.X), Is.EqualTo(new[] { 1f, -1f }));
        }

        [Test]
        public void MaskWithoutBufferIsSkippedAndTheFrameGoesOn()
        {
            var collector = new MaskCollector();
            var noBuffer = new AppDataObject { ClassName = "mask_object", Values = new Dictionary<string, object> { { "mask_type", (int)VmdaMaskType.MotionMask } } };

            Assert.DoesNotThrow(() => collector.Load(new Reader(AppDataFrameType.KeyFrame, noBuffer)));
            Assert.IsEmpty(collector.Objects);
        }

        [Test]
        public void TileFactoryMakesTileImagesAndFailedLoadImageKeepsItsBitmap()
        {
            var png = new MemoryStream();
            new Bitmap(4, 2, PixelFormat.Format32bppArgb).Save(png, ImageFormat.Png);
            png.Position = 0;

            var tile = (TileImage)TileImageFactory.Instance.FromStream(png, ImageType.Bitmap);

            Assert.AreEqual(new[] { 4, 2 }, new[] { tile.Width, tile.Height });
            Assert.AreEqual(ImageType.Bitmap, tile.Type);
            tile.IsFailedLoad = true;
            tile.Dispose();
            Assert.IsNotNull(tile.Image);
        }

        private class Reader : IAppDataReader
        {
            public Reader(AppDataFrameType frameType, params AppDataObject[] objects)
            {
                FrameType = frameType;
                FrameObjects = objects;
            }

            public void Read(SAppDataRenderingResults appData)
            {
            }

            public IReadOnlyCollection<AppDataObject> FrameObjects { get; }

            public AppDataFrameType FrameType { get; }
        }
    }
}
