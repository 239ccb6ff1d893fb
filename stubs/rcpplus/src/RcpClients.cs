// Stand-in for the native RCP+ library's client objects, which can't be had here. No camera stands behind it:
// a client keeps its number and session ID, every request or upload fails with NoCamera, and there is no
// connection, recording or video to steer.
namespace rcpplus
{
    public unsafe struct RcpClient
    {
        /// <summary>Status of every request: no camera answers the stand-in.</summary>
        public const int NoCamera = -1;

        public enum ClientInfo { }

        private ushort num;
        private uint sessionId;

        public void removeRcpListener(void* listener, long id) { }

        public void disconnect() { }

        public int sendRequest(int timeout, uint opCode, RcpOutputStream* payload, RcpInputStream* response) { return NoCamera; }

        public int sendRequest(int timeout, uint opCode, RcpInputStream* response) { return NoCamera; }

        public int sendRequest(int timeout, uint opCode, RcpOutputStream* payload, RcpInputStream* response, void* header) { return NoCamera; }

        public int startFirmwareUpload(sbyte* path) { return NoCamera; }

        public ushort getNum() { return num; }

        public void setNum(ushort value) { num = value; }

        public uint getSessionId() { return sessionId; }

        public void setSessionId(uint value) { sessionId = value; }

        /// <summary>No camera has granted a level.</summary>
        public int getPrivilegeLevel() { return 0; }

        /// <summary>No camera has assigned an ID.</summary>
        public ushort getClientId() { return 0; }

        public bool isEncrypted() { return false; }

        /// <summary>This machine, 127.0.0.1.</summary>
        public static uint getOwnAddress() { return 0x7F000001; }

        public static void setConnectTimeout(int time) { }

        public void setLiveCheckInterval(int interval) { }

        /// <summary>No camera has given information.</summary>
        public int getInfo(ClientInfo info, void* buffer, int size) { return 0; }
    }

    /// <summary>A client that replays recordings, laid out as the RcpClient it extends.</summary>
    public struct RcpReplayClient
    {
        private RcpClient client;

        public void seek(uint time) { }

        public void seekUtc(uint time, int skip) { }

        public void play(int speed) { }

        public void setVcdLayer(int layer) { }

        /// <summary>No camera has told its local time, so no offset.</summary>
        public int getCurrentLocaltimeOffset() { return 0; }
    }

    public struct RtpStreamer
    {
        private RcpClient client;

        public void disconnectVideo() { }
    }
}
