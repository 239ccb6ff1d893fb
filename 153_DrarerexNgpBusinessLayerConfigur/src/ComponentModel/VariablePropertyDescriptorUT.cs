using System.ComponentModel;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl;
using NUnit.Framework;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl_UnitTest.ComponentModel
{
    [TestFixture]
    public class VariablePropertyDescriptorUT
    {
        [Test]
        public void SetNullClearsProperty()
        {
            // A unit's properties go through VariablePropertyDescriptor; clearing a set value to
            // null must store null rather than fail in the converter lookup.
            var unit = new FakeUnit();
            unit.DisplayNameShort = "1";
            PropertyDescriptor pd = TypeDescriptor.GetProperties(unit)["DisplayNameShort"];

            pd.SetValue(unit, null);

            Assert.IsNull(unit.DisplayNameShort);
        }
    }
}
