using NUnit.Framework;
using VMDA_UI;

namespace UiObjects.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// The VMDA monitor's criteria: a combination drops the parts that build to nothing and gives a single part
        /// unwrapped, a NOT builds only over one part, a criterion of any class names the schema's classes, and the
        /// check refuses a NOT over several parts, a combination directly inside one of its kind and an unknown class.
        /// </summary>
        [Test]
        public void CriteriaBuildTheirVmdaCodeAndRefuseWrongTrees()
        {
            string[] classes = { "car", "man" };
            ConditionsBind and = new ConditionsBind(ConditionType.and);
            and.Items.Add(new ConditionsBind(ConditionType.or));
            and.Items.Add(new Loiter { ClassName = "car" });
            Assert.AreEqual("(loiter car (polyrect 25 25 75 75) -30)", and.Build(classes, false, 1));
            and.Items.Add(new Activity());
            Assert.AreEqual("(and (loiter car (polyrect 25 25 75 75) 30) (activity (classes car man) (polyrect 25 25 75 75)))", and.Build(classes, true, 1));
            Assert.IsTrue(and.Check(classes));

            ConditionsBind not = new ConditionsBind(ConditionType.not);
            not.Items.Add(new Activity());
            not.Items.Add(new Activity());
            Assert.IsNull(not.Build(classes, true, 1));
            Assert.IsFalse(not.Check(classes));
            ConditionsBind nested = new ConditionsBind(ConditionType.and);
            nested.Items.Add(new ConditionsBind(ConditionType.and));
            Assert.IsFalse(nested.Check(classes));
            Assert.IsFalse(new Activity { ClassName = "dog" }.Check(classes));
        }

        /// <summary>
        /// Under a comma-decimal culture the criteria still write their numbers with a point.
        /// </summary>
        [Test]
        public void CriterionNumbersKeepThePointUnderACommaCulture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Assert.AreEqual("(lost car (polyrect 25 25 75 75) 1.5 2.5 2)", new Lost { ClassName = "car", Time = 1.5 }.Build(new[] { "car" }, true, 1.25));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
