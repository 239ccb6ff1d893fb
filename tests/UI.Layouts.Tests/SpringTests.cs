using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Layouts.Springs;
using NUnit.Framework;

namespace UI.Layouts.Tests
{
    public class SpringTests
    {
        [Test]
        public void TwoEdgesOfAnAxisDetermineTheOthersAndAThirdDropsTheOldest()
        {
            var constraints = new SpringConstraints { X = Spring.Constant(10), Width = Spring.Constant(30) };
            var eastBefore = constraints.East.GetValue();

            constraints.East = Spring.Constant(100);

            Assert.That(eastBefore, Is.EqualTo(40));
            Assert.That(constraints.X.GetValue(), Is.EqualTo(70));

            constraints.SetConstraint(Edge.HorizontalCenter, Spring.Constant(50));
            Assert.That(constraints.X.GetValue(), Is.EqualTo(0));
            Assert.That(constraints.Width.GetValue(), Is.EqualTo(100));
        }
    }
}
