using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Figures;
using DRAREREX.Framework.Utility.Geometry;
using Moq;
using NUnit.Framework;
using KeyWord = Norvivio.Bl.Primitive.KeyWords.Types.KeyWord;
using TitleColor = Norvivio.Bl.Primitive.Color;
using TitleFont = Norvivio.Bl.Primitive.Font;

namespace GraphicControls.Tests
{
    // A rectangle drawn over the video (mask, detection zone) as the figure editor works it: what the
    // cursor would do at a point, and dragging a corner.
    [TestFixture]
    public class FigureTests
    {
        private static readonly Vertex THRESHOLD = new Vertex(0.05, 0.05);

        [TestCase(0, 0, MoveDirection.UP_LEFT)]
        [TestCase(1, 0, MoveDirection.UP_RIGHT)]
        [TestCase(0.5, 1, MoveDirection.UP_DOWN)]
        [TestCase(0, 0.5, MoveDirection.LEFT_RIGHT)] // the side that closes the contour
        [TestCase(0.5, 0.5, MoveDirection.ALL)]
        [TestCase(1.5, 0.5, MoveDirection.NONE)]
        public void PointOnTheRectangleGivesItsMoveDirection(double x, double y, MoveDirection expected)
        {
            Assert.AreEqual(expected, new RectangleFigure().GetMoveDirection(new Vertex(x, y), THRESHOLD));
        }

        [Test]
        public void DraggingACornerMovesOnlyThatCornerAndCancelRestoresTheBox()
        {
            var figure = new RectangleFigure();
            figure.BeginChange(new Vertex(1, 1), THRESHOLD);
            figure.Change(new Vertex(0.8, 0.6));
            figure.EndChange(true);
            Assert.AreEqual(new Vertex(0, 0), figure.State.First);
            Assert.AreEqual(new Vertex(0.8, 0.6), figure.State.Second);

            figure.BeginChange(new Vertex(0.4, 0.3), THRESHOLD);
            figure.Change(new Vertex(0.5, 0.4));
            figure.EndChange(false);
            Assert.AreEqual(new Vertex(0.8, 0.6), figure.State.Second);
        }

        // A title shown over the video and then given a coloured keyword is drawn as a new title area draws it.
        [Test]
        public void AKeywordGivenToShownTitlesColoursThem()
        {
            var editor = Mock.Of<ITitleColorizerEditor>(e => e.BackColorOpacity == Color.Black && e.SearchTextBackColorOpacity == Color.Blue);
            var font = new TitleFont { Name = "DejaVu Sans", Size = 12, Color = new TitleColor(Color.White) };
            var plain = new TitleTextFormat { Font = font, KeyWords = new List<KeyWord>() };
            var keyed = new TitleTextFormat { Font = font, KeyWords = new List<KeyWord> { new KeyWord { Text = "alarm", Color = new TitleColor(Color.Red) } } };
            string[] titles = { "door alarm" };
            using (var colorizer = new TitleColorizer(new Size(120, 40), editor))
            using (var expected = new TitleColorizer(new Size(120, 40), editor))
            {
                colorizer.SetTitles(titles, plain);
                Assert.IsNotNull(colorizer.Bitmap);
                colorizer.SetTitles(titles, keyed);
                expected.SetTitles(titles, keyed);

                int differing = 0;
                for (int x = 0; x < 120; x++)
                    for (int y = 0; y < 40; y++)
                        if (expected.Bitmap.GetPixel(x, y) != colorizer.Bitmap.GetPixel(x, y))
                            differing++;
                Assert.AreEqual(0, differing);
            }
        }
    }
}
