using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Chart;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.GraphicControls.Chart;
using DRAREREX.Framework.UI.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.GraphicControls.Label;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;
using Size = System.Drawing.Size;
using ChartPoint = DRAREREX.Framework.UI.Contracts.GraphicControls.Chart.ChartPoint;

namespace GraphicControls.Tests
{
    // The people counter's chart: the Y axis widens by the extra digits of the largest count.
    [TestFixture]
    public class CounterBoardChartTests
    {
        private ThemeManager _themes;

        [SetUp]
        public void SetUp()
        {
            // The count label reads the current theme's fonts.
            var fontName = new ThemeFontName("DejaVu Sans");
            _themes = new ThemeManager();
            _themes.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(_themes);
        }

        [TearDown]
        public void TearDown()
        {
            ServiceLocator.UnregisterInstance(_themes);
        }

        [Test]
        public void TheYAxisWidensForTheLargestCountOfThePointsGiven()
        {
            var layers = new GraphicControlLayerFactory();
            var factory = new Mock<IGraphicControlsFactory>();
            factory.SetupGet(f => f.LayerFactory).Returns(layers);
            factory.Setup(f => f.CreateChartBackground(It.IsAny<string>())).Returns<string>(skin => new ChartBackground(skin, Mock.Of<IChartBackgroundlRenderer>(), factory.Object));
            factory.Setup(f => f.CreateImageBox(It.IsAny<string>())).Returns<string>(skin => new ImageBox(skin, Mock.Of<IImageBoxRenderer>(), layers));
            factory.Setup(f => f.CreateLabel(It.IsAny<string>())).Returns<string>(skin => new Label(skin, Mock.Of<ILabelRenderer>(), layers));
            // Each digit is 7 pixels wide.
            var renderer = new Mock<ICounterBoardChartRenderer>();
            renderer.Setup(r => r.GetSize(It.IsAny<ICounterBoardChart>(), It.IsAny<string>())).Returns<ICounterBoardChart, string>((c, text) => new Size(7 * text.Length, 10));
            var chart = new CounterBoardChart(string.Empty, renderer.Object, factory.Object);

            chart.Points = new List<ChartPoint> { new ChartPoint(DateTime.Today, 20, "20"), new ChartPoint(DateTime.Today.AddHours(1), 150, "150") };

            // "150" is one digit wider than "99".
            Assert.AreEqual(7, chart.LeftPadding);
        }
    }
}
