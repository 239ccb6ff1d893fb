using System;
using NUnit.Framework;
using garvito.ngp.Application;
using garvito.ngp.Common;
using omg.org.CosNaming;
using omg.org.CORBA;

[TestFixture]
public class Tester
{
    [Test]
    public void TestCorbaUtils()
    {
        // client:
        try
        {
            // An invalid host is expected to fail URI parsing when the naming service is resolved.
            InitCorbaClient("Incorrect host name");
            Assert.Fail("Invalid behavior");
        }
        catch (UriFormatException)
        {
        }
        IContainer cnt = InitCorbaClient(System.Environment.MachineName);
        Assert.IsNotNull(cnt);
        // A second init must return the cached root rather than register another channel.
        Assert.AreSame(cnt, InitCorbaClient(System.Environment.MachineName));
        DeinitCorba();

        //server:
        try
        {
            InitCorba("Incorrect host name");
            Assert.Fail("Invalid behavior");
        }
        catch (UriFormatException)
        {
        }
        IContainer cs = InitCorba(System.Environment.MachineName);
        Assert.IsNotNull(cs);
        Assert.AreSame(cs, InitCorba(System.Environment.MachineName));
        DeinitCorba();

        // invalid usage
        DeinitCorba();
    }

    /// <summary>
    /// Метод взаимодействия с методом из другого ЦП.
    /// </summary>
    /// <param name="host">имя ЦП-сервера</param>
    /// <returns>корневой контейнер</returns>
    static IContainer InitCorbaClient(string host)
    {
        return CorbaUtils.InitCorbaClient(host, Utils.TaoMainPort);
    }

    /// <summary>
    /// Метод взаимодействия с методом из другого ЦП.
    /// </summary>
    /// <param name="host">имя ЦП-сервера</param>
    /// <returns>корневой контейнер</returns>
    static IContainer InitCorba(string host)
    {
        return CorbaUtils.InitCorba(host, Utils.TaoMainPort);
    }

    /// <summary>
    /// Метод взаимодействия с методом из другого ЦП.
    /// </summary>
    static void DeinitCorba()
    {
        CorbaUtils.DeinitCorba();
    }
}
