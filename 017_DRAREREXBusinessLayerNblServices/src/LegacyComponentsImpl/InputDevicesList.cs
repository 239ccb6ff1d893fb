/*
 * Lists the machine's audio input devices through native functions in MMClient.dll. Get asks the
 * native side for a device list bound to the root's handle, copies each entry into a managed
 * AudioCardInfo, and destroys the native list when the using block ends. The returned objects
 * therefore hold only managed copies. Construction throws when the native list cannot be created.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    internal class InputDevicesList : IDisposable
    {
        #region native api

        /// <summary>
        /// Sequential layout makes the struct match one native pointer to a UTF-16 string. AsString
        /// copies the text, so it is only meaningful while the native list exists.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct StringWrapper
        {
            private IntPtr s;

            public string AsString => Marshal.PtrToStringUni(s);
        }

        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr InputDevices_CreateList(IntPtr root);

        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int InputDevices_GetCount(IntPtr list);

        /// <summary>
        /// Field order and types must match the native structure returned by value. The
        /// default-input flag arrives as a byte.
        /// </summary>
        struct DeviceInfo
        {
            public int deviceId;
            public byte defaultInputDevice;
            public StringWrapper name;
        }

        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern DeviceInfo InputDevices_GetDeviceInfo(IntPtr list, int index);

        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void InputDevices_DesctroyList(IntPtr list);

        #endregion

        #region static members
        internal static IEnumerable<IAudioCardInfo> Get(ICorbaRoot root)
        {
            var res = new List<IAudioCardInfo>();
            // The using block destroys the native list even if reading an element throws.
            // Everything needed is copied before that happens.
            using(InputDevicesList l = new InputDevicesList(root))
            {
                // Count is a native call, repeated on each loop test. An empty list gives an empty
                // result.
                for(int i = 0; i < l.Count; ++i)
                {
                    res.Add(new AudioCardInfo(l.GetElement(i)));
                }
                return res;
            }
        }

        #endregion

        #region init

        /// <summary>
        /// Holds the native list handle; Dispose resets it to zero.
        /// </summary>
        IntPtr _deviceList;

        InputDevicesList(ICorbaRoot root)
        {
            _deviceList = InputDevices_CreateList(root.Handle);
            if (_deviceList == IntPtr.Zero)
            {
                throw new InvalidOperationException("Can't obtain input device list");
            }
        }

        #endregion

        #region members

        private class AudioCardInfo : IAudioCardInfo
        {
            #region init
            public AudioCardInfo(DeviceInfo info)
            {
                DeviceId = info.deviceId;
                // Any nonzero byte counts as the default input.
                IsDefaultInput = info.defaultInputDevice != 0;
                // The name is copied here, while the native list and its strings are still alive.
                Name = info.name.AsString;
            }
            #endregion

            #region IAudioCardInfo members

            public int DeviceId
            {
                get;
            }

            public bool IsDefaultInput
            {
                get;
            }

            public string Name
            {
                get;
            }
            #endregion
        }

        private int Count
        {
            get
            {
                return InputDevices_GetCount(_deviceList);
            }
        }

        private DeviceInfo GetElement(int index)
        {
            return InputDevices_GetDeviceInfo(_deviceList, index);
        }

        #endregion

        #region IDisposable members

        public void Dispose()
        {
            InputDevices_DesctroyList(_deviceList);
            _deviceList = IntPtr.Zero;
        }
        #endregion
    }
}
