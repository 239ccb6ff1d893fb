using System.Drawing;
using DRAREREX.Framework.UI.GraphicControls.Images;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    // The shared empty icon of list and tree entries without a picture: a button reads its size and emptiness.
    [TestFixture]
    public class WidgetImageTests
    {
        [Test]
        public void EmptyIconReportsNoSizeAndNoStates()
        {
            var image = WidgetImageEmpty.Instance;

            Assert.IsTrue(image.IsEmpty);
            Assert.AreEqual(Size.Empty, image.MinSize);
            Assert.AreEqual(0, image.StatesCount);
        }
    }
}
