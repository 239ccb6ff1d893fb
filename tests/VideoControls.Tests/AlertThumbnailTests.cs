using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.System.Video.Contracts.Controls.AlertSelector;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Controls.AlertSelector;
using Moq;
using NUnit.Framework;

namespace VideoControls.Tests
{
    /// <summary>
    /// Alerts: the alert panel shows each alert as a thumbnail (119's ThumbnailBuilder makes it), its
    /// video frame inside the thumbnail.
    /// </summary>
    [TestFixture]
    public class AlertThumbnailTests
    {
        [Test]
        public void AnAlertGetsItsThumbnail_WithItsVideoFrame()
        {
            // The thumbnail's labels read the current theme's fonts.
            var fontName = new ThemeFontName("DejaVu Sans");
            var themes = new ThemeManager();
            themes.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            // No skin images: its pictures stay blank.
            var resources = Mock.Of<IResourceManager>();
            ServiceLocator.RegisterInstance(resources);
            var factory = new Mock<IUIControlsFactory> { DefaultValue = DefaultValue.Mock };
            // No video yet: the preview comes later from the archive.
            var frame = new Mock<IVideoFrame> { DefaultValue = DefaultValue.Mock };
            frame.Setup(f => f.VideoData).Returns((IVideoData)null);
            var alert = new Mock<IAlertInfo> { DefaultValue = DefaultValue.Mock };

            try
            {
                var thumbnail = new AlertThumbnail(string.Empty, factory.Object, frame.Object, alert.Object, Mock.Of<IImageButtonRenderer>());

                Assert.That(thumbnail.Frame, Is.SameAs(frame.Object));
                Assert.That(thumbnail.Controls, Does.Contain(frame.Object));
            }
            finally
            {
                ServiceLocator.UnregisterInstance(themes);
                ServiceLocator.UnregisterInstance(resources);
            }
        }
    }
}
