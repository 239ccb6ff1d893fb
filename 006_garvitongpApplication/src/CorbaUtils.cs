/*
 * Holds the process-wide CORBA connection to a naming service. InitCorba sets up a bidirectional
 * server channel and InitCorbaClient sets up a client-only one. Both share one cached root
 * container under one lock, so whichever runs first decides the root that every later call gets
 * until DeinitCorba. Each root carries a CorbaInitialization, so disposing the root tears the
 * channel down through DeinitCorba. GetAppContainer resolves an application's naming context below
 * that root. LoadConfig fetches a configuration document through the root's configuration manager
 * and converts it to the type the caller asks for.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Text;
using System.Xml.Serialization;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Services;
using omg.org.CORBA;
using omg.org.CosNaming;
using garvito.ngp.Common;
using garvito.ngp.Common.Config;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer._New;
using garvito.ru.Lifecycle.ServiceControl_package;
using DirectoryNotFoundException=System.IO.DirectoryNotFoundException;

namespace garvito.ngp.Application
{
    public static class CorbaUtils
    {
        /// <summary>
        /// Channel registered by the successful init call; DeinitCorba unregisters it.
        /// </summary>
        private static IChannel _currentChannel = null;
        /// <summary>
        /// Cached root container; non-null means CORBA is up, and both init methods then return it
        /// without looking at their host or port arguments.
        /// </summary>
        private static IContainer _root = null;
        /// <summary>
        /// Static and never reset, so the charset override in Once runs once per process, even
        /// across DeinitCorba and a later init.
        /// </summary>
        private static bool _once = true;
        private static object _lockThis = new object();

        /// <summary>
        /// Casts what FindExternalObject(null) returns to the root naming context, then wraps the
        /// context bound as appName directly under it. A named root adds its name as a prefix: a
        /// root from InitCorba for host "h" with appName "T.n" gives "hosts/h/T.n", while a client
        /// root gives just "T.n". resolve_str throws the naming service's exception when nothing is
        /// bound under appName.
        /// </summary>
        public static IContainerNamed GetAppContainer(IContainer root, string appName)
        {
            NamingContextExt rootCtx = (NamingContextExt) root.FindExternalObject(null);
            return new ContainerNamed(root is IContainerNamed ? ((IContainerNamed) root).Name + "/" + appName : appName,
                                      rootCtx, (NamingContextExt) rootCtx.resolve_str(appName));
        }

        /// <summary>
        /// Client-only counterpart of InitCorba: registers a client-only IiopClientChannel and
        /// wraps the root naming context in an unnamed ContainerTrans.
        /// </summary>
        public static IContainer InitCorbaClient(string host, int port)
        {
            lock (_lockThis)
            {
                // A root already made by either init method is returned unchanged.
                if (_root != null)
                    return _root;

                Once();

                //
                // Initialize channel
                IiopClientChannel curChannel = new IiopClientChannel();
                ChannelServices.RegisterChannel(curChannel, false);

                NamingContextExt rootCtx = null;

                try
                {
                    rootCtx = GetNamingContext(host, port);
                }
                catch (Exception)
                {
                    // Undoing the registration means a failed lookup leaves no channel behind, and
                    // _root stays null so a later call can try again.
                    ChannelServices.UnregisterChannel(curChannel);
                    throw;
                }

                ContainerTrans rootNC = new ContainerTrans(rootCtx);
                // Registered so that disposing the root reaches DeinitCorba through
                // CorbaInitialization.
                rootNC.AddResourceToDispose(new CorbaInitialization());
                // State is published only after the naming lookup succeeded.
                _currentChannel = curChannel;
                _root = rootNC;
                return _root;
            }
        }

        /// <summary>
        /// Client init from the naming service's corbaloc address, "iiop:1.2@host:port" (the version
        /// and the "iiop:" prefix may be left out).
        /// </summary>
        public static IContainer InitializeNamingServiceContainer(string address)
        {
            // Trace for "iiop:1.2@srv:2809": cutting the prefix leaves "1.2@srv:2809". The prefix
            // test is case-sensitive.
            string hostPort = address.StartsWith("iiop:") ? address.Substring("iiop:".Length) : address;
            // Everything through '@' is dropped, leaving "srv:2809"; without '@' IndexOf gives -1
            // and the string stays whole.
            hostPort = hostPort.Substring(hostPort.IndexOf('@') + 1);
            // The last ':' splits host "srv" from port 2809. Without a ':' Substring(0, -1) throws
            // ArgumentOutOfRangeException, and a non-numeric port makes int.Parse throw.
            int colon = hostPort.LastIndexOf(':');
            return InitCorbaClient(hostPort.Substring(0, colon), int.Parse(hostPort.Substring(colon + 1)));
        }

        /// <summary>
        /// Switches the ORB's default char and wchar sets before the first channel is made; both
        /// init methods call it while holding _lockThis.
        /// </summary>
        private static void Once()
        {
            if (_once)
            {
                //Override the default char set ( ISO8859-1 and Unicode 1.1 by default ) into UTF8 for both CORBA and Win32 wchar and chars
                //This overide is nessessary to be interoperable with nonWin32 ORBs (from browsers and some Java ORBs).
                OrbServices.GetSingleton().OverrideDefaultCharSets(CharSet.UTF8, WCharSet.UTF16);
            }
            _once = false;
        }

        private static IDictionary GetOptions()
        {
            // Options for the server-side IiopChannel built by GetRegisteredChannel.
            IDictionary properties = new ListDictionary();

            // define port & use of ip-address for channel
            properties.Add("port", 0);
            properties.Add("useIpAddress", true);

            // bi-directional channel for callback objects in the client
            properties.Add("isBidirChannel", true);

            return properties;
        }

        private static IiopChannel GetRegisteredChannel()
        {
            // Registered with remoting services; InitCorba unregisters it again if the naming
            // lookup fails.
            IiopChannel curChannel = new IiopChannel(GetOptions());
            Utils.Log("CORBA channel constructed...");
            ChannelServices.RegisterChannel(curChannel, false);
            Utils.Log("CORBA channel registered...");

            return curChannel;
        }

        private static NamingContextExt GetNamingContext(string host, int port)
        {
            // Resolves the naming service at host:port through CorbaInit; failures propagate to
            // the init methods, which then unregister their channel.
            CorbaInit init = CorbaInit.GetInit();
            // initial naming service object
            NamingContextExt rootCtx = (NamingContextExt) init.GetNameService(host, port);
            Utils.Log("Connected to name service.");

            return rootCtx;
        }

        /// <summary>
        /// Server-side init: uses a bidirectional channel so callbacks can reach objects in this
        /// process. The root is named "hosts/&lt;host&gt;", and its container and naming context
        /// are both the root naming context. When a root already exists it is returned unchanged,
        /// after the attempt is logged.
        /// </summary>
        public static IContainer InitCorba(string host, int port)
        {
            lock (_lockThis)
            {
                Utils.Log("CORBA initialization...");

                if (_root != null)
                    return _root;

                Once();

                //
                // Initialize channel
                IiopChannel curChannel = GetRegisteredChannel();
                NamingContextExt rootCtx = null;

                try
                {
                    rootCtx = GetNamingContext(host, port);
                }
                catch (Exception)
                {
                    ChannelServices.UnregisterChannel(curChannel);
                    throw;
                }

                ContainerNamed rootNC = new ContainerNamed("hosts/" + host, rootCtx, rootCtx);
                rootNC.AddResourceToDispose(new CorbaInitialization());
                _currentChannel = curChannel;
                _root = rootNC;
                return _root;
            }
        }

        /// <summary>
        /// Returns at once when no root exists, so repeated calls do nothing. _root is cleared
        /// before Dispose: when disposal reaches CorbaInitialization, the nested DeinitCorba call
        /// re-enters the lock on the same thread (Monitor locks are reentrant), sees null and
        /// returns instead of unregistering a second time.
        /// </summary>
        public static void DeinitCorba()
        {
            lock (_lockThis)
            {
                if (_root == null) return;

                ChannelServices.UnregisterChannel(_currentChannel);
                _currentChannel = null;

                IDisposable root = _root;
                _root = null;

                root.Dispose();
            }
        }

        /// <summary>
        /// Turns a dotted name into a single NameComponent: "Foo.Bar" gives id "Foo" and kind
        /// "Bar", "Foo" gives kind "", and in "A.B.C" the "C" part is dropped.
        /// </summary>
        public static NameComponent[] ConvertName(string name)
        {
            string[] tmpName = name.Split('.');

            NameComponent[] result = new NameComponent[]
                                         {
                                             new NameComponent(tmpName[0],
                                                               tmpName.Length == 1
                                                                   ? ""
                                                                   : tmpName
                                                                         [1])
                                         };
            return result;
        }

        /// <summary>
        /// Fetches the document named by name (split by ConvertName) from
        /// "ConfigManagement/Manager" and converts it according to configType. byte[] returns the
        /// raw bytes, string decodes them with the document's charset, and string[] splits that
        /// text. Stream and TextReader wrap the bytes, and any other type is deserialized. Returned
        /// Stream and TextReader objects stay open for the caller to dispose.
        /// </summary>
        public static object LoadConfig(IContainer cont, string name, Type configType)
        {
            string mime;
            string charset;
            byte[] buf;
            SRevisionInfo[] r;
            try
            {
                ConfigManager configMan = (ConfigManager) cont.FindExternalObject("ConfigManagement/Manager");
                garvito.ru.InfraServer._New.ConfigRepository confRep = configMan.ConfigRepository();
                SIdSet idSet = new SIdSet();
                idSet.Number = -1;
                idSet.Id = "";
                SIdSet tmpId = confRep.Current;
                // Revision info is read only for the log lines below, which use its first entry.
                r = confRep.GetRevisionInfo(tmpId, idSet);
                SConfigPacket confTmp = confRep.GetConfig(ConvertName(name));
                buf = confTmp.Main.Data;
                mime = confTmp.Main.ContentType;
                charset = confTmp.Main.Charset;
            }
            catch (Exception ex)
            {
                // Any exception from the lookup or fetch steps surfaces as XBadConfiguration with
                // EXLoadFailure and the original message.
                XBadConfiguration ex2 = new XBadConfiguration();
                ex2.eReason = (EXReason.EXLoadFailure);
                ex2.sExplanation = ex.Message;
                throw ex2;
            }

            string tmpLog = "Acquired configuration for {0}:";
            Utils.Log(tmpLog, name);
            tmpLog = "\tRevision #{0} at {1}";
            Utils.Log(tmpLog, r[0].IdSet.Number, r[0].Timestamp);
            tmpLog = "\tDocument mime: {0}, charset: {1}, size: {2}";
            Utils.Log(tmpLog, mime, charset, buf.Length);

            if (configType == typeof (byte[])) /*byte[]*/
            {
                return buf;
            }
            //String or String[]
            else if (configType == typeof (string) || configType == typeof (string[]))
            {
                // An unknown charset name makes GetEncoding throw here, outside any wrapping try,
                // so that exception propagates as it is; the same holds for the TextReader path
                // below.
                string str = Encoding.GetEncoding(charset).GetString(buf);
                if (configType == typeof (string)) /*String*/
                    return str;
                else /*String[]*/
                    return str.Split(new string[] {"\r\n"}, StringSplitOptions.None);
            }

            //BLOB
            Stream blob = new MemoryStream(buf, false);
            if (configType == typeof (Stream)) /*Stream*/
            {
                return blob;
            }

            //Something
            TextReader reader = new StreamReader(blob, Encoding.GetEncoding(charset));
            if (configType == typeof (TextReader))
            {
                //TextReader
                return reader;
            }
            else
            {
                //IConfiguration
                try
                {
                    // Only a direct subclass of BoostConfig takes this path, and it reads the raw
                    // stream rather than the reader; deeper descendants fall through to
                    // XmlSerializer.
                    if (configType.BaseType == typeof (BoostConfig)) /* BoostConfig inheritance */
                    {
                        return BoostConfig.Deserialize(blob, configType);
                    }
                    else /* usual */
                    {
                        XmlSerializer serializer = new XmlSerializer(configType);
                        return serializer.Deserialize(reader);
                    }
                }
                catch (Exception ex)
                {
                    // Deserialization errors become XBadConfiguration with EXBadConfigDocument.
                    XBadConfiguration ex2 = new XBadConfiguration();
                    ex2.eReason = (EXReason.EXBadConfigDocument);
                    ex2.sExplanation = ex.Message;
                    throw ex2;
                }
                finally
                {
                    // Reader and stream are disposed only on this deserialization path; the
                    // earlier returns hand them to the caller.
                    reader.Dispose();
                    blob.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Attached to each root container so that the root's disposal runs DeinitCorba; every
    /// exception from that call is swallowed.
    /// </summary>
    internal class CorbaInitialization : IDisposable
    {
        #region IDisposable Members

        public void Dispose()
        {
            try
            {
                CorbaUtils.DeinitCorba();
            }
            catch
            {
            }
        }

        #endregion
    }
}
