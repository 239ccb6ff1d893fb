using System.Linq;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    // A map object's widget script, as WidgetParser builds it: commands with arguments over variables set from outside.
    [TestFixture]
    public class WidgetScriptTests
    {
        [Test]
        public void ScriptVariableFollowsTheExternalVariablesItsCommandsRead()
        {
            var context = WidgetParser.Parse(
                "{ 'Var': { 'Title': { 'Join': [ 'Camera ', { 'Get': 'Number' }, ': ', { 'If': [ { 'Get': 'Alarm' }, 'alarm', 'ok' ] } ] } } }",
                null);

            Assert.IsNull(context.Error);
            CollectionAssert.AreEquivalent(new[] { "Number", "Alarm" }, context.ExternalVariables.Select(v => v.Name));
            context.SetVariable("Number", 5);
            Assert.AreEqual("Camera 5: ok", context.GetVariable("Title", false).Value);
            context.SetVariable("Alarm", true);
            Assert.AreEqual("Camera 5: alarm", context.GetVariable("Title", false).Value);
        }
    }
}
