/*
 * Wraps one HID interface of a multi-interface USB device and accepts only devices whose VID is
 * 0x2225. A constructor runs one of the path selectors, which records the hardware kind in _target
 * and returns an interface path; that path is then opened as an HIDInterface. Connect must be
 * called before OnDataReceived fires, because it subscribes DataReceived to the device's
 * dataReceived event; Disconnect and Dispose unsubscribe and close it. Write pads outgoing data to
 * one byte less than the output report length, and IsBusy is raised while Read or Write runs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace WellaVan
{
    public class Welvonix_USB_Device : WelvonixDevice, IDisposable
    {
        /// <summary>
        /// Set only by the path selectors and stays Unknown when none of them matched.
        /// </summary>
        private eWELVONIX_USB_Device_TargetHardware _target = eWELVONIX_USB_Device_TargetHardware.Unknown;
        public eWELVONIX_USB_Device_TargetHardware Target_Hardware { get { return _target; } }

        private eWELVONIX_USB_Device_TargetInterface _interfaceType = eWELVONIX_USB_Device_TargetInterface.IF_Command;
        public eWELVONIX_USB_Device_TargetInterface Target_IF_Type { get { return _interfaceType; } }


        /// <summary>
        /// Stays null when no path was selected, in which case Connect returns false.
        /// </summary>
        private HIDInterface _device;
        /// <summary>
        /// True only between the start and end of a Write or Read call.
        /// </summary>
        private bool _isBusy = false;
        bool disposed = false;

        private string _devicePath = "";

        private bool _isConnected = false;

        /// <summary>
        /// Serialises DataReceived so that the deliveries of successive reports do not overlap.
        /// </summary>
        private object thisLock = new object();

        /// <summary>
        /// Constructor for a Welvonix Device using Type of found Interface
        /// </summary>
        /// <param name="USBInterface">The Interface with its multiple interface points</param>
        /// <param name="TargetInterface">The desired Interface for communication</param>
        public Welvonix_USB_Device(HIDInterfaceDetails USBInterface, eWELVONIX_USB_Device_TargetInterface TargetInterface)
        {
            // Any other VID throws at once, so an instance only exists for VID 0x2225.
            if (USBInterface.VID == 0x2225)
            {
                _interfaceType = TargetInterface;
                // A serial number longer than 10 characters selects the STM32 capability lookups.
                // Shorter serials get a path only in the default case, which searches by interface
                // number 02 instead.
                switch (TargetInterface)
                {
                    case eWELVONIX_USB_Device_TargetInterface.IF_GameControl:
                        {
                            if (USBInterface.serialNumber.Length > 10)
                                _devicePath = GetDeviceInterfaceSTM32_GameController(USBInterface);

                            break;
                        }
                    case eWELVONIX_USB_Device_TargetInterface.IF_IO_Control:
                        {
                            if (USBInterface.serialNumber.Length > 10)
                                _devicePath = GetDeviceInterfaceSTM32_IO_Control(USBInterface);

                            break;
                        }
                    case eWELVONIX_USB_Device_TargetInterface.IF_Generic_Report:
                         {
                            if (USBInterface.serialNumber.Length > 10)
                                _devicePath = GetDeviceInterfaceSTM32_Generic_Report(USBInterface);

                             break;
                         }
                    // Any other requested interface is treated as the command interface, and
                    // _interfaceType is overwritten so Target_IF_Type reports what was actually
                    // opened.
                    default:
                        {
                            _interfaceType = eWELVONIX_USB_Device_TargetInterface.IF_Command;
                            if (USBInterface.serialNumber.Length > 10)
                                _devicePath = GetDeviceInterfaceSTM32(USBInterface);
                            else
                                _devicePath = GetDeviceIOInterface(USBInterface);

                            break;
                        }
                }


                // When no matching path was found, _device stays null and nothing is thrown; the
                // caller learns of it when Connect returns false.
                if (_devicePath != null)
                {
                    try
                    {
                        // Any exception from opening the path is rethrown with the same message as
                        // a VID mismatch.
                        _device = new HIDInterface(_devicePath, true);
                        // Copies the serial number into the opened device's product info so that
                        // DeviceInfo reports it.
                        _device.productInfo.serialNumber = USBInterface.serialNumber;
                    }
                    catch (Exception)
                    {

                        throw new Exception("No WELVONIX Device!");
                    }
                    if (!_device.deviceConnected)
                        throw new Exception("No WELVONIX Device!");
                }
            }
            else
            {
                throw new Exception("No WELVONIX Device!");
            }
        }
        /// <summary>
        /// Constructor for a Welvonix Device - serves as command point with highest Pipe size
        /// </summary>
        /// <param name="USBInterface">The Interface with its multiple interface points</param>
        public Welvonix_USB_Device(HIDInterfaceDetails USBInterface)
        {
            // Performs the same checks as the two-argument constructor, with the command interface
            // fixed.
            if (USBInterface.VID == 0x2225)
            {
                _interfaceType = eWELVONIX_USB_Device_TargetInterface.IF_Command;
                if (USBInterface.serialNumber.Length > 10)
                    _devicePath = GetDeviceInterfaceSTM32(USBInterface);
                else
                    _devicePath = GetDeviceIOInterface(USBInterface);

                if (_devicePath != null)
                {
                    try
                    {
                        _device = new HIDInterface(_devicePath, true);
                        _device.productInfo.serialNumber = USBInterface.serialNumber;
                    }
                    catch (Exception)
                    {

                        throw new Exception("No WELVONIX Device!");
                    }
                    if (!_device.deviceConnected)
                        throw new Exception("No WELVONIX Device!");
                }
            }
            else
            {
                throw new Exception("No WELVONIX Device!");
            }
        }

        private static object isInterfaceAvailableLock = new object();

        /// <summary>
        /// Reports whether any interface path has the capability signature of the requested
        /// interface and also contains a vid_2225&amp;pid_xxxx&amp;mi_nn segment. Paths are tried
        /// in order and the first match returns true. An exception while reading a path's
        /// capabilities ends the search with false instead of moving to the next path, and an empty
        /// path list gives false.
        /// </summary>
        public static bool isInterfaceAvailable(HIDInterfaceDetails USBInterface, eWELVONIX_USB_Device_TargetInterface TargetInterface)
        {
            foreach (var iPath in USBInterface.interfacePaths)
            {
                try
                {
                    var capa = HIDInterface.getTargetCapabilities(iPath);
                    switch (TargetInterface)
                    {
                        case eWELVONIX_USB_Device_TargetInterface.IF_GameControl:
                            {
                                if (capa.UsagePage == 0x01 && capa.Usage == 0x04)
                                {
                                    // Matching ignores case, so VID_2225&PID_00AB&MI_01 also
                                    // qualifies; the PID may be any four word characters.
                                    Match m = Regex.Match(iPath, @"vid_2225\&pid_\w{4}\&mi_\d{2}", RegexOptions.IgnoreCase);
                                    if (m.Success)
                                    {
                                        return true;
                                    }

                                }
                                break;
                            }
                        case eWELVONIX_USB_Device_TargetInterface.IF_Generic_Report:
                            {
                                // The generic report interface needs 8-byte input and output
                                // reports and 448 input data indices.
                                if (capa.UsagePage == 0x01 && capa.Usage == 0x0
                                    && capa.InputReportByteLength == 0x08
                                    && capa.OutputReportByteLength == 0x08
                                    && capa.NumberInputDataIndices == 448)
                                {
                                    Match m = Regex.Match(iPath, @"vid_2225\&pid_\w{4}\&mi_\d{2}", RegexOptions.IgnoreCase);
                                    if (m.Success)
                                    {
                                        return true;
                                    }

                                }
                                break;
                            }
                        case eWELVONIX_USB_Device_TargetInterface.IF_IO_Control:
                            {
                                // The IO control interface needs 5-byte reports in both directions
                                // and 32 input data indices.
                                if (capa.UsagePage == 0x01 && capa.Usage == 0x0
                                    && capa.InputReportByteLength == 0x05
                                    && capa.OutputReportByteLength == 0x05
                                    && capa.NumberInputDataIndices == 32)
                                {
                                    Match m = Regex.Match(iPath, @"vid_2225\&pid_\w{4}\&mi_\d{2}", RegexOptions.IgnoreCase);
                                    if (m.Success)
                                    {
                                        return true;
                                    }

                                }
                                break;
                            }
                        case eWELVONIX_USB_Device_TargetInterface.IF_Command:
                            {
                                // The command interface is recognised by usage page 0xFFFF and
                                // 65-byte (0x41) reports in both directions; Usage is not checked
                                // here.
                                if (capa.UsagePage == 0xFFFF
                                    && capa.InputReportByteLength == 0x41
                                    && capa.OutputReportByteLength == 0x41)
                                {
                                    Match m = Regex.Match(iPath, @"vid_2225\&pid_\w{4}\&mi_\d{2}", RegexOptions.IgnoreCase);
                                    if (m.Success)
                                    {
                                        return true;
                                    }

                                }
                                break;
                            }
                        // An unlisted target ends the loop on the first path with false.
                        default:
                            return false;
                    }
                }
                catch (Exception)
                {

                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Selects the path whose interface number is 02, without checking capabilities, and marks
        /// the hardware as ATMega. The match text ends with mi_ and two digits, so
        /// EndsWith("mi_02") tests exactly that number: a path containing &amp;mi_02 is taken and
        /// one with &amp;mi_01 is skipped.
        /// </summary>
        private string GetDeviceIOInterface(HIDInterfaceDetails USBInterface)
        {
            foreach (var iPath in USBInterface.interfacePaths)
            {
                Match m = Regex.Match(iPath, @"vid_2225\&pid_\w{4}\&mi_\d{2}", RegexOptions.IgnoreCase);
                if (m.Success && m.Groups[0].Value.EndsWith("mi_02"))
                {
                    _target = eWELVONIX_USB_Device_TargetHardware.ATMEL_ATMega;
                    return iPath;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same 0xFFFF and 65-byte signature as the command check in isInterfaceAvailable,
        /// and the first matching path wins. Unlike isInterfaceAvailable, an exception from
        /// getTargetCapabilities propagates out of this method and out of the constructor.
        /// </summary>
        private string GetDeviceInterfaceSTM32(HIDInterfaceDetails USBInterface)
        {
            foreach (var iPath in USBInterface.interfacePaths)
            {
                var capa = HIDInterface.getTargetCapabilities(iPath);
                if (capa.UsagePage == 0xffff
                    && capa.InputReportByteLength == 0x41
                    && capa.OutputReportByteLength == 0x41)
                {
                    Match m = Regex.Match(iPath, @"vid_2225\&pid_\w{4}\&mi_\d{2}", RegexOptions.IgnoreCase);
                    if (m.Success)
                    {
                        _target = eWELVONIX_USB_Device_TargetHardware.STM32;
                        return iPath;
                    }

                }
            }
            return null;
        }

        /// <summary>
        /// The game-control lookup checks only usage page 0x01 and usage 0x04, without comparing
        /// report lengths.
        /// </summary>
        private string GetDeviceInterfaceSTM32_GameController(HIDInterfaceDetails USBInterface)
        {
            foreach (var iPath in USBInterface.interfacePaths)
            {
                var capa = HIDInterface.getTargetCapabilities(iPath);
                if (capa.UsagePage == 0x01 && capa.Usage == 0x04)
                {
                    Match m = Regex.Match(iPath, @"vid_2225\&pid_\w{4}\&mi_\d{2}", RegexOptions.IgnoreCase);
                    if (m.Success)
                    {
                        _target = eWELVONIX_USB_Device_TargetHardware.STM32;
                        return iPath;
                    }

                }
            }
            return null;
        }

        /// <summary>
        /// Uses the IO control signature from isInterfaceAvailable, so both agree on which path
        /// qualifies.
        /// </summary>
        private string GetDeviceInterfaceSTM32_IO_Control(HIDInterfaceDetails USBInterface)
        {
            foreach (var iPath in USBInterface.interfacePaths)
            {
                var capa = HIDInterface.getTargetCapabilities(iPath);
                if (capa.UsagePage == 0x01 && capa.Usage == 0x0
                    && capa.InputReportByteLength == 0x05
                    && capa.OutputReportByteLength == 0x05
                    && capa.NumberInputDataIndices == 32)
                {
                    Match m = Regex.Match(iPath, @"vid_2225\&pid_\w{4}\&mi_\d{2}", RegexOptions.IgnoreCase);
                    if (m.Success)
                    {
                        _target = eWELVONIX_USB_Device_TargetHardware.STM32;
                        return iPath;
                    }

                }
            }
            return null;
        }
        /// <summary>
        /// Uses the generic report signature from isInterfaceAvailable, so both agree on which path
        /// qualifies.
        /// </summary>
        private string GetDeviceInterfaceSTM32_Generic_Report(HIDInterfaceDetails USBInterface)
        {
            foreach (var iPath in USBInterface.interfacePaths)
            {
                var capa = HIDInterface.getTargetCapabilities(iPath);
                if (capa.UsagePage == 0x01 && capa.Usage == 0x0
                    && capa.InputReportByteLength == 0x08
                    && capa.OutputReportByteLength == 0x08
                    && capa.NumberInputDataIndices == 448)
                {
                    Match m = Regex.Match(iPath, @"vid_2225\&pid_\w{4}\&mi_\d{2}", RegexOptions.IgnoreCase);
                    if (m.Success)
                    {
                        _target = eWELVONIX_USB_Device_TargetHardware.STM32;
                        return iPath;
                    }

                }
            }
            return null;
        }

        /// <summary>
        /// Matches VID 0483 instead of 2225 and accepts any interface number without reading
        /// capabilities.
        /// </summary>
        private string GetDeviceInterfaceSTM32Bootloader(HIDInterfaceDetails USBInterface)
        {
            foreach (var iPath in USBInterface.interfacePaths)
            {
                Match m = Regex.Match(iPath, @"vid_0483\&pid_\w{4}\&mi_\d{2}", RegexOptions.IgnoreCase);
                if (m.Success)
                {
                    _target = eWELVONIX_USB_Device_TargetHardware.STM32;
                    return iPath;
                }

            }
            return null;
        }



        /// <summary>
        /// A second call sees _isConnected and returns true without subscribing again, so each
        /// report reaches each handler once.
        /// </summary>
        public override bool Connect()
        {

            if (!_isConnected)
            {
                if (_device != null)
                {
                    // Subscribe the data received event handler
                    _isConnected = true;
                    _device.dataReceived += DataReceived;
                }
                else
                {

                    return false;
                }
            }

            return true;
        }



        /// <summary>
        /// Unsubscribes and closes whenever a device exists, even if Connect was never called;
        /// removing a handler that was never added is a no-op. Returns true in every case,
        /// including when no device was opened.
        /// </summary>
        public override bool Disconnect()
        {
            if (_device != null)
            {
                _isConnected = false;
                _device.dataReceived -= DataReceived;
                _device.close();
            }

            return true;
        }

        public override bool IsConnected { get { return _isConnected; } }

        /// <summary>
        /// Pads the caller's own list in place with zeros up to one byte less than the output
        /// report length, so the list is longer after the call. With a 65-byte report, a 10-byte
        /// list gains 54 zeros to reach 64. Longer lists are sent unchanged. This overload does not
        /// raise OnDataSend.
        /// </summary>
        public override void Write(List<byte> Data)
        {
            _isBusy = true;
            for (int i = Data.Count; i < (_device.capabilities.OutputReportByteLength - 1); i++)
                Data.Add(0);

            _device.write(Data.ToArray());
            _isBusy = false;
        }


        /// <summary>
        /// A short array is copied into a zeroed buffer of OutputReportByteLength - 1 bytes, and
        /// the caller's array is left unchanged. For example, 3 bytes with a 65-byte report are
        /// sent as 64 bytes, the last 61 of them zero. OnDataSend receives the caller's original,
        /// unpadded array.
        /// </summary>
        public void Write(byte[] Data)
        {
            _isBusy = true;
            if (Data.Length < (_device.capabilities.OutputReportByteLength - 1))
            {
                byte[] Values = new byte[_device.capabilities.OutputReportByteLength - 1];
                Array.Copy(Data, Values, Data.Length);
                _device.write(Values);
            }
            else
            {
                _device.write(Data);
            }

            if (OnDataSend != null)
                OnDataSend(this, new DataEventArgs(Data));


            _isBusy = false;
        }


        /// <summary>
        /// Blocks in _device.read() and returns a new list copied from the bytes it returned.
        /// </summary>
        public override List<byte> Read()
        {
            _isBusy = true;

            byte[] Values = _device.read();

            _isBusy = false;

            return Values.ToList();
        }


        public override event OnDataReceivedEventHandler OnDataReceived;

        /// <summary>
        /// Splits each incoming report so that the first byte becomes ReportID and the rest becomes
        /// the payload. A 65-byte report yields ReportID Data[0] and 64 payload bytes, so Data must
        /// hold at least one byte. Each subscriber gets its own args object and payload copy and
        /// runs on its own task, and handler exceptions are discarded. Task.WaitAll holds the lock
        /// until every handler finishes, so a slow handler delays the next report.
        /// </summary>
        private void DataReceived(byte[] Data)
        {
            lock (thisLock)
            {
                // Copying the delegate before the null check keeps a concurrent unsubscribe from
                // changing it between the check and the calls.
                OnDataReceivedEventHandler handlers = OnDataReceived;
                if (handlers == null)
                    return;

                List<Task> tasks = new List<Task>();
                foreach (OnDataReceivedEventHandler yourEvent in handlers.GetInvocationList().Cast<OnDataReceivedEventHandler>())
                {
                    byte[] buffer = new byte[Data.Length - 1];
                    Array.Copy(Data, 1, buffer, 0, Data.Length - 1);
                    DataEventArgs e = new DataEventArgs(Data[0], buffer);
                    if (yourEvent != null)
                    {
                        tasks.Add(Task.Factory.StartNew(new Action(() =>
                        {
                            try
                            {
                                yourEvent(this, e);
                            }
                            catch (Exception)
                            { }

                        })));
                    }

                }
                Task.WaitAll(tasks.ToArray());
            }
        }

        public override event OnDataSendEventHandler OnDataSend;


        /// <summary>
        /// Passes straight through to the open device's product info, so it needs a device that was
        /// opened by the constructor.
        /// </summary>
        public HIDInterfaceDetails DeviceInfo
        {
            get { return _device.productInfo; }
            set { _device.productInfo = value; }
        }

        public override bool IsBusy { get { return _isBusy; } }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Dispose() and the finalizer both take this same path whatever the disposing flag is.
        /// Disconnect runs at most once, any exception while disconnecting is swallowed, and the
        /// instance is still marked disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                try
                {
                    if (_device != null)
                    {
                        Disconnect();
                    }
                    _device = null;
                }
                catch (Exception)
                { }

                disposed = true;
            }
        }

        /// <summary>
        /// Runs only when Dispose was not called, because Dispose suppresses finalization.
        /// </summary>
        ~Welvonix_USB_Device()
        {
            Dispose(false);
        }




    }
}
