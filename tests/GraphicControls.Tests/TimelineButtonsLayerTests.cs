using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Horizontal;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.Button;
using DRAREREX.Framework.UI.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.GraphicControls.Timeline.Horizontal;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    // The channel timeline's play buttons (play, pause, frame and fragment steps) lie over the channel's
    // elements view, which traps every press on the video-elements layer. The substrate hands its own layer on to
    // what it holds; the timeline and its buttons stay on the top layer, whose controls take the mouse first.
    [TestFixture]
    public class TimelineButtonsLayerTests
    {
        [Test]
        public void TheTimelineAndItsButtonsStayOnTheTopLayerWhenTheSubstrateHandsOnItsLayer()
        {
            var layers = new GraphicControlLayerFactory();
            var factory = new Mock<IGraphicControlsFactory> { DefaultValue = DefaultValue.Mock };
            factory.SetupGet(f => f.LayerFactory).Returns(layers);
            factory.Setup(f => f.CreateSimpleButton(It.IsAny<string>())).Returns<string>(skin => new SimpleButton(skin, factory.Object, null));
            factory.Setup(f => f.CreateLabel(It.IsAny<string>())).Returns<string>(skin => new DRAREREX.Framework.UI.GraphicControls.Label.Label(skin, Mock.Of<DRAREREX.Framework.UI.Contracts.GraphicControls.Label.ILabelRenderer>(), layers));
            factory.Setup(f => f.CreateImageBox(It.IsAny<string>())).Returns<string>(skin => new ImageBox(Mock.Of<IImageBoxRenderer>(), layers));
            ServiceLocator.RegisterInstance(Mock.Of<IHotKeysInputManager>());
            var fontName = new ThemeFontName("DejaVu Sans");
            var themes = new ThemeManager();
            themes.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            // No skin images: the archive combo's pictures stay blank (named to run after SkinImageTests, see TreeComboBoxTests).
            var resources = Mock.Of<IResourceManager>();
            ServiceLocator.RegisterInstance(resources);
            try
            {
                var timeline = new HorizontalTimeline(Mock.Of<IHorizontalTimelineRenderer>(), factory.Object);
                var substrate = new Widget("", null, layers);
                substrate.Controls.Add(timeline);

                substrate.Layer = layers.GetVideoElementsLayer();

                Assert.AreSame(layers.GetTopLayer(), timeline.Layer);
                Assert.IsTrue(timeline.Controls.OfType<SimpleButton>().All(button => button.Layer == layers.GetTopLayer()));
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IHotKeysInputManager>();
                ServiceLocator.UnregisterInstance(themes);
                ServiceLocator.UnregisterInstance(resources);
            }
        }
    }
}
