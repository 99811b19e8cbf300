using System;
using System.Collections.Generic;
using System.Configuration;
using System.Runtime.InteropServices;

namespace ObraNex.SPSLink
{
    /// <summary>
    /// Finds the SPSLink devices: the device paths of the driver's interface class, through SetupAPI.
    /// </summary>
    public static class DevicePath
    {
        /// <summary>
        /// The driver's device interface GUID is not in the code; it is read from the appSettings
        /// key SPSLinkTreiberGuid (Guid.Empty, which finds no device, when it is not set).
        /// </summary>
        public static Guid GetSPSLinkTreiberGuid()
        {
            Guid guid;
            return Guid.TryParse(ConfigurationManager.AppSettings["SPSLinkTreiberGuid"], out guid) ? guid : Guid.Empty;
        }

        public static List<string> getDeviceList(Guid guid)
        {
            List<string> paths = new List<string>();
            IntPtr devInfo = NativeMethods.SetupDiGetClassDevs(ref guid, IntPtr.Zero, IntPtr.Zero, NativeMethods.DIGCF_PRESENT | NativeMethods.DIGCF_DEVICEINTERFACE);
            if (devInfo == NativeMethods.INVALID_HANDLE_VALUE)
            {
                return paths;
            }
            try
            {
                NativeMethods.SP_DEVICE_INTERFACE_DATA ifData = new NativeMethods.SP_DEVICE_INTERFACE_DATA();
                ifData.cbSize = (uint)Marshal.SizeOf(ifData);
                for (uint i = 0; NativeMethods.SetupDiEnumDeviceInterfaces(devInfo, IntPtr.Zero, ref guid, i, ref ifData); i++)
                {
                    uint size;
                    NativeMethods.SetupDiGetDeviceInterfaceDetail(devInfo, ref ifData, IntPtr.Zero, 0, out size, IntPtr.Zero);
                    if (size <= 4)
                    {
                        continue;
                    }
                    // SP_DEVICE_INTERFACE_DETAIL_DATA_W: cbSize (8 on 64 bit, 6 on 32 bit), then the path.
                    IntPtr detail = Marshal.AllocHGlobal((int)size);
                    try
                    {
                        Marshal.WriteInt32(detail, IntPtr.Size == 8 ? 8 : 6);
                        if (NativeMethods.SetupDiGetDeviceInterfaceDetail(devInfo, ref ifData, detail, size, out size, IntPtr.Zero))
                        {
                            paths.Add(Marshal.PtrToStringUni(detail + 4));
                        }
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(detail);
                    }
                }
            }
            finally
            {
                NativeMethods.SetupDiDestroyDeviceInfoList(devInfo);
            }
            return paths;
        }
    }
}
