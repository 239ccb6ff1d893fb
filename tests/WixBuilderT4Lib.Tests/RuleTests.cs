using System.Linq;
using NUnit.Framework;
using WixBuilderT4Lib.BuildProperties;
using WixBuilderT4Lib.Logic;
using WixBuilderT4Lib.WixSources;

namespace WixBuilderT4Lib.Tests
{
    public class ConditionTests
    {
        static bool Calc(string condition)
        {
            var properties = new PropertiesContext(new IProperty[]
                { new Platform("x64"), new BoolProperty("DistributeDemoKey", false), new Property("VendorName", "Vendor") });
            return LogicOperatorFactory.FromString(condition).Calc(new PLogicContext(null, properties));
        }

        [TestCase("AND(P(Platform==x64),NOT(P(DistributeDemoKey)))", true)]
        [TestCase("OR(AND(P(Platform==x64),P(DistributeDemoKey)),P( Platform != 'x64' ))", false)]
        [TestCase("or(P(DistributeDemoKey),AND(P(VendorName==\"Vendor\"),P(DistributeDemoKey!=TRUE)))", true)]
        public void Condition_IsEvaluatedAgainstTheBuildProperties(string condition, bool expected)
        {
            Assert.That(Calc(condition), Is.EqualTo(expected));
        }

        [Test]
        public void Condition_Throws_OnUndeclaredOrNonBooleanPropertyOrUnknownOperator()
        {
            Assert.That(() => Calc("P(Platfrom==x64)"), Throws.Exception.With.Message.Contains("'Platfrom' is not declared"));
            Assert.That(() => Calc("P(VendorName)"), Throws.Exception.With.Message.Contains("is not boolean"));
            Assert.That(() => Calc("XOR(P(DistributeDemoKey),P(VendorName==x))"), Throws.Exception.With.Message.Contains("'XOR'"));
        }
    }

    public class TreeOrderTests
    {
        static readonly WxsTagsAdditionalText NoText = new WxsTagsAdditionalText(null);

        [Test]
        public void Features_NestByDottedName_EachPathOnce()
        {
            var tree = new TreeOrderNavigator<WixFeature>();
            WixFeature Add(string name) => tree.AddItem(new WixFeatureDescriptor("T", name, NoText, tree));

            var abc = Add("a.b.c");
            var ad = Add("a.d");

            Assert.That(Add("a.b.c"), Is.SameAs(abc));
            var a = tree.GetParentOf(ad);
            Assert.That(tree.GetChildrenOf(a).Select(f => f.Name), Is.EqualTo(new[] { "a.b", "a.d" }));
            Assert.That(tree.GetParentOf(tree.GetParentOf(abc)), Is.SameAs(a));
            Assert.That(tree.GetParentOf(a), Is.SameAs(tree.RootItem));
            Assert.That(tree.GetPlainList().Length, Is.EqualTo(5));
        }

        [Test]
        public void Directories_NestByRelativePath_UnderTheirBaseDirectory()
        {
            var tree = new TreeOrderNavigator<WixDirectory>();
            WixDirectory Add(string baseDirId, string path) => tree.AddItem(new WixDirectoryDescriptor("T", baseDirId, path, tree, NoText));

            var raft = Add("DIR_T_Product", "bin/raft");
            var fonts = Add("FontsFolder", "sub");

            Assert.That(tree.GetChildrenOf(tree.RootItem).Select(d => d.Id), Is.EqualTo(new[] { "DIR_T_Product", "FontsFolder" }));
            Assert.That(tree.GetParentOf(raft).Id, Is.EqualTo("DIR_T_Product.bin"));
            Assert.That(fonts.PrefixlessId, Is.EqualTo("FontsFolder.sub"));
            Assert.That(() => Add("DIR_X_Product", ""), Throws.Exception.With.Message.Contains("Wrong baseDirId"));
        }
    }

    public class WxsIdTests
    {
        [Test]
        public void PathElementToWxsId_KeepsAVariableThatADigitFollows()
        {
            Assert.That(Helpers.PathElementToWxsId("setup-$(var.Major)1.exe"), Is.EqualTo("setup_$(var.Major)1_exe"));
        }
    }
}
