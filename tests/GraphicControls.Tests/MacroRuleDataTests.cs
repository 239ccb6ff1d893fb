using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    // Macro rules as the macro editor and the client's rule watcher load them from the server.
    [TestFixture]
    public class MacroRuleDataTests
    {
        [Test]
        public void OldFormatLayoutActionWithUpperCaseIdIsParsed()
        {
            // Older versions stored the action id in upper case, with the data in the '|' format.
            var data = new MacroTreeTransformer.GuiActionDataParser()
                .Parse<ClientLayoutActionData>("layout1|2|domain|role", MacroTreeTransformer.LAYOUT_RULE_ID.ToUpper());

            Assert.AreEqual("layout1", data.LayoutId);
            Assert.AreEqual(2, data.MonitorNumber);
            Assert.AreEqual("role", data.RoleName);
        }
    }
}
