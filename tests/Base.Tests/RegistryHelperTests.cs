using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using NUnit.Framework;

namespace Base.Tests
{
    public class RegistryHelperTests
    {
        [Test]
        public void ServiceOptsSavedInRegistryReadBackAsArguments()
        {
            var ntServiceOpts = RegistryHelper.NGP_REGKEY.GetStrValue("NTServiceOpts");
            string saved = ntServiceOpts.IsExist() ? ntServiceOpts.GetDataOrStrEmpty() : null;
            try
            {
                RegistryHelper.SetNGPNTServiceOpts("--ngp-node-name=srv01 --ngp-port-base=20200 --ngp-alt-addr");

                Assert.That(RegistryHelper.GetNTServiceOptsArguments(), Is.EqualTo(new[]
                {
                    new KeyValuePair<string, string>("ngp-node-name", "srv01"),
                    new KeyValuePair<string, string>("ngp-port-base", "20200"),
                    new KeyValuePair<string, string>("ngp-alt-addr", ""),
                }));
            }
            finally
            {
                if (saved == null)
                    ntServiceOpts.Delete();
                else
                    ntServiceOpts.SetData(saved);
            }
        }
    }
}
