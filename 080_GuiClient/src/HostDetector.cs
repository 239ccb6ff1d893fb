using System.Net;
using System.Net.Sockets;
using System;
using System.Text;
using System.Threading;
using System.Collections.Generic;

namespace GuiClient
{
    /// <summary>
    /// Класс для определения доступных хостов в локальной сети
    /// </summary>
    public class HostDetector
    {

        /// <summary>
        /// Делегат события появления нового хоста
        /// </summary>
        public delegate void HostDetectedHandler(string domainName, string hostName);

        /// <summary>
        /// Состояние обработчика.
        /// </summary>
        enum EState
        {
            /// <summary>
            /// объект создан или сделан STOP, необходимо сделать START
            /// </summary>
            STATE_STOPPED = 0,
            /// <summary>
            /// объект работает, получая дейтаграммы
            /// </summary>
            STATE_RUNNING = 1,
            /// <summary>
            /// обработка получения пакета
            /// </summary>
            STATE_RECEIVE = 2,
        }

        /// <summary>
        /// порт для прослушивания входящих сообщений
        /// </summary>
        const int LISTEN_PORT = 20004;

        /// <summary>
        /// объект для прослушивания UDP-сообщений
        /// </summary>
        UdpClient _listener;        

        /// <summary>
        /// состояние обработчика
        /// </summary>
        EState _state;

        /// <summary>
        /// обработчик события появления нового хоста
        /// </summary>
        HostDetectedHandler _hostDetected;

        /// <summary>
        /// таблица имен и доменов
        /// </summary>
        Dictionary<string, string> _hosts;

        /// <summary>
        /// объект синхронизации
        /// </summary>
        object _lockThis = new object();

        /// <summary>
        /// Конструктор.
        /// </summary>
        public HostDetector(HostDetectedHandler handler)
        {
            _hostDetected = handler;
            _hosts = new Dictionary<string, string>();
        }


        /// <summary>
        /// деструктор: отписка от получения сообщений
        /// </summary>
        ~HostDetector()
        {
            Stop();
        }

        /// <summary>
        /// Запуск асинхронного обработчика дейтаграмм. 
        /// Обработчик дейтаграмм начинает работу в отдельном потоке.
        /// При запуске вызывается Provoke, чтобы найти как можно больше хостов.
        /// </summary>
        public void Start()
        {
            lock (_lockThis)
            { 
                // Start while a packet is being handled (STATE_RECEIVE) is not blocked by this
                // check.
                if (_state == EState.STATE_RUNNING)
                    return;

                try
                {
                    _listener = new UdpClient(LISTEN_PORT);
                    // Receiving starts before the broadcast so replies to Provoke are not missed.
                    _listener.BeginReceive(new AsyncCallback(DoReceive), null);

                    Provoke();
                    _state = EState.STATE_RUNNING;
                }
                catch (SocketException e)
                {
                    // On a bind failure _listener may be unset or the old one, so it is not closed
                    // here.
                    garvito.ngp.Common.Utils.Log("Socket error occured while starting: {0}", e.ToString());
                    throw;
                }
                catch (Exception e)
                {
                    _listener.Close();
                    garvito.ngp.Common.Utils.Log("Could not start broadcast listener, exception occured: {0}", e.ToString());
                    throw;
                }
            }
        }

        /// <summary>
        /// Остановить обработчик дейтаграмм.
        /// </summary>
        public void Stop()
        {
            lock (_lockThis)
            { 
                if (_state == EState.STATE_STOPPED)
                    return;

                // если происходит обработка пакета, ждать
                if (_state == EState.STATE_RECEIVE)
                    System.Threading.Monitor.Wait(_lockThis);

                try
                {
                    _listener.Close();
                }
                catch { }
                _state = EState.STATE_STOPPED;
            }
        }

        /// <summary>
        /// Возвращает словарь: имя хоста - доменное имя
        /// </summary>
        public Dictionary<string, string> GetHosts()
        {
            Dictionary<string, string> hosts;
            lock (_lockThis)
            {
                // A copy is returned, so callers may read it outside the lock.
                hosts = new Dictionary<string, string>(_hosts);
            }
            return hosts;
        }
        
        /// <summary>
        /// обработчик окончания приема дейтаграмм
        /// </summary>
        private void DoReceive(IAsyncResult result)
        {
            lock (_lockThis)
            {
                // защита от перепутывания состояния объекта
                if (_state == EState.STATE_STOPPED)
                    return;
                _state = EState.STATE_RECEIVE;    
            }

            IPEndPoint sender = new IPEndPoint(IPAddress.Any, LISTEN_PORT);
            // получаем пакет
            try
            {
                // The sender endpoint is overwritten with the actual source address.
                byte[] recvBuf = _listener.EndReceive(result, ref sender);
                string msg = Encoding.ASCII.GetString(recvBuf);
                // The first byte is skipped; the rest is split on commas into at least two fields.
                // Shorter messages throw and are dropped by the catch.
                string[] chunks = msg.Substring(1).Split(new char[] {','});

                // если есть обработчик события, генерируем его, иначе сохраняем пару имя хоста - доменное имя в словаре
                if (_hostDetected != null)
                    _hostDetected(chunks[0], chunks[1]);
                else
                {
                    lock (_lockThis)
                    {
                        // Remove then Add keeps the latest domain for a repeated host without a
                        // duplicate-key error.
                        _hosts.Remove(chunks[1]);
                        _hosts.Add(chunks[1], chunks[0]);
                    }        
                }
            }
            catch { }
            finally
            {
                lock (_lockThis)
                {
                    _state = EState.STATE_RUNNING;
                    // Receiving is re-armed even after a malformed packet, so one bad datagram
                    // does not stop listening.
                    _listener.BeginReceive(new AsyncCallback(DoReceive), null);
                    // Wakes a Stop that is waiting for packet handling to finish.
                    System.Threading.Monitor.PulseAll(_lockThis);
                }
            }
        }

        /// <summary>
        /// Метод, который начинает рассылку дейтаграмм.
        /// </summary>
        public static void Provoke()
        {
            // отправляем пакет по портам
            Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            // A single-byte request is sent to both ports of the HostDetectorAddress setting (the
            // broadcast address unless a setting names one host); replies arrive on LISTEN_PORT.
            byte[] sendBytes = { 3 };
            sock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
            // Send errors are ignored so that Start still succeeds without a usable broadcast
            // route.
            try
            {
                IPAddress address = IPAddress.Parse(Properties.Settings.Default.HostDetectorAddress);
                sock.SendTo(sendBytes, new IPEndPoint(address, 20002));
                sock.SendTo(sendBytes, new IPEndPoint(address, 20003));
            }
            catch { }
        }
    }

}
