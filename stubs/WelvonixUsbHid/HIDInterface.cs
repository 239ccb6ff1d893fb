// Stand-in for the USB HID device (the operating system's HID driver and a device of vendor 2225 behind it),
// which can't be had here. It is compiled into WellaVan, whose HIDInterfaceDetails it hands out.
// Every path naming vendor 2225 and an interface number opens one simulated device: the interface number picks
// the endpoint it acts as (00 command, 01 game control, 02 IO control, 03 generic report), and the device sends
// each output report back as an input report.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace WellaVan
{
    public struct HIDCapabilities
    {
        public ushort Usage;
        public ushort UsagePage;
        public ushort InputReportByteLength;
        public ushort OutputReportByteLength;
        public ushort NumberInputDataIndices;
    }

    public delegate void HIDDataReceivedEventHandler(byte[] data);

    public class HIDInterface
    {
        private static readonly HIDCapabilities[] Endpoints =
        {
            new HIDCapabilities { UsagePage = 0xFFFF, Usage = 0x01, InputReportByteLength = 0x41, OutputReportByteLength = 0x41 },
            new HIDCapabilities { UsagePage = 0x01, Usage = 0x04, InputReportByteLength = 0x08 },
            new HIDCapabilities { UsagePage = 0x01, Usage = 0x00, InputReportByteLength = 0x05, OutputReportByteLength = 0x05, NumberInputDataIndices = 32 },
            new HIDCapabilities { UsagePage = 0x01, Usage = 0x00, InputReportByteLength = 0x08, OutputReportByteLength = 0x08, NumberInputDataIndices = 448 },
        };

        public HIDInterfaceDetails productInfo;
        public HIDCapabilities capabilities;
        public bool deviceConnected;
        public event HIDDataReceivedEventHandler dataReceived;

        private readonly bool _useAsyncReads;
        private readonly Queue<byte[]> _inputReports = new Queue<byte[]>();

        public HIDInterface(string path, bool useAsyncReads)
        {
            capabilities = getTargetCapabilities(path);
            _useAsyncReads = useAsyncReads;
            Match m = Regex.Match(path, @"pid_(\w{4})", RegexOptions.IgnoreCase);
            productInfo = new HIDInterfaceDetails
            {
                manufacturer = "", product = "", serialNumber = "", devicePath = path, VID = 0x2225,
                PID = Convert.ToUInt16(m.Groups[1].Value, 16),
                IN_reportByteLength = capabilities.InputReportByteLength, OUT_reportByteLength = capabilities.OutputReportByteLength,
                interfacePaths = new List<string> { path }
            };
            deviceConnected = true;
        }

        public static HIDCapabilities getTargetCapabilities(string path)
        {
            Match m = Regex.Match(path, @"vid_2225\&pid_\w{4}\&mi_(\d{2})", RegexOptions.IgnoreCase);
            int endpoint = m.Success ? int.Parse(m.Groups[1].Value) : -1;
            if (endpoint < 0 || endpoint >= Endpoints.Length)
                throw new IOException("No HID device at " + path);
            return Endpoints[endpoint];
        }

        /// <summary>
        /// Sends data after report ID 0; the device answers with the same bytes as an input report.
        /// </summary>
        public void write(byte[] data)
        {
            if (!deviceConnected)
                throw new IOException("The device is closed.");
            byte[] report = new byte[data.Length + 1];
            Array.Copy(data, 0, report, 1, data.Length);

            HIDDataReceivedEventHandler handlers = dataReceived;
            if (_useAsyncReads && handlers != null)
            {
                handlers(report);
                return;
            }
            lock (_inputReports)
            {
                _inputReports.Enqueue(report);
                Monitor.Pulse(_inputReports);
            }
        }

        /// <summary>
        /// Waits for the next input report that no dataReceived handler took.
        /// </summary>
        public byte[] read()
        {
            lock (_inputReports)
            {
                while (_inputReports.Count == 0)
                    Monitor.Wait(_inputReports);
                return _inputReports.Dequeue();
            }
        }

        public void close()
        {
            deviceConnected = false;
        }
    }
}
