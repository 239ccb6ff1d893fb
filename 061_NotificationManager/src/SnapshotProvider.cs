/*
 * Forwards EMail notifications to an event supplier and, when configured, to an extra output
 * channel. It keeps one native monitor container shared by all instances. The constructor and
 * Dispose count instances under a lock on the type: the first creates the container through
 * MMClient.dll and the last destroys it. Notify copies each message and sends it to the optional
 * SinkConnection, then to the DynamicSupplier registered as "EventSupplier". The config class maps
 * the XML configuration, and the factory builds a provider from it.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

using garvito.ngp.Application;
using CommonNotification;
using garvito.ru.NotificationService;
using garvito.ngp.Common;

namespace NotificationManager
{
    public class SnapshotProvider : BaseNotifier<EMail>
    {
        public SnapshotProvider(IContainerNamed theAppContainer, String objectId, SnapshotProviderConfig configuration)
            : base(theAppContainer)
        {
            _configuration = configuration;
            _theAppContainer = theAppContainer;

            // Locking on the type serialises all instances, so the shared counter and handle
            // change together.
            lock (GetType())
            {
                // Инициализация контейнера удаленного клиента.  
                // Требуется, чтобы MMClient.dll был в 
                // стандартном пути поиска или в PATH.

                if (_containerCounter == 0)
                {
                    // Uses this machine's name, the port from Utils.TaoMainPort, one view and no
                    // display or window handle, and writes the handle into the static field.
                    Monitor_CreateContainer(Environment.MachineName, Utils.TaoMainPort, 1, IntPtr.Zero, IntPtr.Zero, ref _container);
                }
                _containerCounter++;
            }

            if (configuration.OutputChannel != "")
            {
                connection = new SinkConnection(theAppContainer, configuration.OutputChannel);
            }

            supplier = new DynamicSupplier();
            theAppContainer.Add("EventSupplier", supplier);
        }

        public override void Dispose()
        {
            base.Dispose();

            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }

            // With two providers the counter goes 1, 2. The first Dispose leaves it at 1 and keeps
            // the container. The second brings it to 0, destroys the container and resets the
            // handle, so a later constructor creates a new one.
            lock (GetType())
            {
                _containerCounter--;
                if (_containerCounter == 0)
                {
                    Monitor_DestroyContainer(_container);
                    _container = IntPtr.Zero;
                }
            }
        }

        protected internal override void Notify(EMail theMessage)
        {
            // Both sends get a new EMail with the same time, text, subject and recipients, not the
            // object that was received.
            theMessage = new EMail(theMessage.MessageTime, theMessage.Message, theMessage.Subject, theMessage.Recipients);

            if (connection != null)
                connection.SendEvents(theMessage);

            // рассылка
            supplier.SendEvents(theMessage);
        }

        /// <summary>
        /// The native container handle and the count of live instances that use it.
        /// </summary>
        private static IntPtr _container = IntPtr.Zero;
        private static int _containerCounter = 0;

        private const String MMClient_dll = "MMClient.dll";
        [DllImport(MMClient_dll)]
        private static extern String Monitor_CreateContainer(String sponsorHost, int port, int viewsCount, IntPtr display, IntPtr hwnd, ref IntPtr container);
        
        [DllImport(MMClient_dll)]
        private static extern void Monitor_DestroyContainer(IntPtr container);

        [DllImport(MMClient_dll)]
        private static extern String Monitor_CreateExportSession(IntPtr monitorContainer);

        private IContainerNamed _theAppContainer;
        private SnapshotProviderConfig _configuration;

        SinkConnection connection = null;
        DynamicSupplier supplier = null;
    }

    [XmlRoot(ElementName = "configuration")]
    public class SnapshotProviderConfig
    {
        // источники видеопотоков онлайн с выбранной видеокамеры
        [XmlArray("live-sources")]
        [XmlArrayItem("channel")]
        public string[] liveSources = new string[0];

        [XmlArray("live-names")]
        [XmlArrayItem("name")]
        public string[] liveNames = new string[0];

        // источники видеопотоков из архива
        [XmlArray("archive-sources")]
        [XmlArrayItem("channel")]
        public string[] archiveSources = new string[0];

        [XmlArray("archive-names")]
        [XmlArrayItem("name")]
        public string[] archiveNames = new string[0];

        // сколько мс ждать мониторов после предыдущей команды
        [XmlElement]
        public int EofWait;

        // сколько кадров на экран
        [XmlElement]
        public int Quality = 2;

        // куда еще посылать оповещения
        [XmlElement]
        public string OutputChannel = "";
    }

    [NgpApplicationAttribute(ApplicationName="SnapshotProvider")]
    public class SnapshotProviderFactory : ServiceFactoryBase<SnapshotProvider, SnapshotProviderConfig>
    {
        #region BaseServiceFactory Members

        protected override SnapshotProvider CreateInstance(
            IContainerNamed theAppContainer, string objectId, SnapshotProviderConfig configuration)
        {
            return new SnapshotProvider(theAppContainer, objectId, configuration);
        }

        #endregion
    }
}
