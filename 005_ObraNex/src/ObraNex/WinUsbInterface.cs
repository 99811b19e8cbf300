/*
 * Wraps the Win32 file handle and the WinUSB interface handle of one USB device behind calls that
 * return UsbInterfaceError instead of throwing. The required order is openDeviceHandle, then
 * openWinUsbDevice, then the descriptor queries, pipe policy, flush, write and read calls, which
 * all need the WinUSB handle. Teardown runs the other way: closeWinUsbDevice first, then
 * closeDeviceHandle, as Dispose does. _lasterror holds the Win32 error from the most recent
 * failing native call and is reset to 0 by most successful ones. Two lock objects serialise writes
 * against writes, and reads against reads and flushes.
 */
namespace ObraNex
{
    #region FILE HEADER
    /****************************************************
    
    FILE NAME:  WinUsbInterface.cs
    PURPOSE:    Class to implement a low-level WinUSB-Interface 
                with all basic WinUSB-Functions and WinUsb Specific Errors
    REQ:        none
    FCTS/CLASSES: UsbInterfaceError  (Enumeration)
                  WinUSBInterface: IDisposable
                      Properties:
                        DeviceHandleOpen      bool
                        DeviceHandle          IntPtr
                        DevicePath            string

                      Functions:
                        openDeviceHandle()    Open Device Handle 
                        closeDeviceHandle()   Close Device Handle

                        openWinUsbDevice()    Open WinUsb Device
                        closeWinUsbDevice()   Close WinUsb Device

                        getWinUsbInterfaceDescription()
                        getWinUsbPipeDescription()
                        setWinUsbPipePolicy()
                        flushWinUsbPipe()

                        readWinUsbPipe()
                        writeWinUsbPipe()

    ****************************************************/
    #endregion FILE HEADER
    #region USING
    using System;
    using System.Threading;
    #endregion USING
    #region NAMESPACE DEF
    namespace SPSLink
    #endregion NAMESPACE DEF
    {
        /// <summary>
        /// WinUsbInterface is a Wrapper-Class for WinUsb
        /// Contains Openfunctions, Read- and Write- Pipe-Functions
        /// and Functions to get WINUSB-Infos
        /// </summary>
        public class WinUSBInterface : IDisposable
        {
            #region LOCAL Var
            /// <summary>
            /// Win32 error code from GetLastError after a failing native call. It is set to 0 after
            /// most successes, but the overlapped read and openDeviceHandle do not clear it.
            /// </summary>
            private UInt32 _lasterror;

            /// <summary>
            /// Open flags for the two handles. They guard every call, so the handle values are only
            /// used while the matching flag is true.
            /// </summary>
            private bool _deviceHandleopen = false;
            private bool _winUsbHandleopen = false;

            private String _devicePath = String.Empty;
            private IntPtr _deviceHandle = IntPtr.Zero;
            private IntPtr _winUsbHandle = IntPtr.Zero;

            /// <summary>
            /// Writes use their own lock, so a write can run at the same time as a read. Reads and
            /// flushes share readlock with each other.
            /// </summary>
            private Object writelock = new Object();
            private Object readlock = new Object();
            #endregion LOCAL Var

            #region CLASS
            public WinUSBInterface()
            {

            }

            /// <summary>
            /// The finalizer releases the native handles too, since they are unmanaged and would
            /// otherwise leak. The cleanManaged argument is not used by Dispose(bool).
            /// </summary>
            ~WinUSBInterface()
            {
                Dispose(false);
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// The WinUSB handle is freed before the file handle it was created from. The return
            /// codes are ignored, so disposing an unopened instance is harmless.
            /// </summary>
            protected virtual void Dispose(bool cleanManaged)
            {
                closeWinUsbDevice();
                closeDeviceHandle();
            }
            #endregion CLASS

            #region PROP
            /// <summary>
            /// Get DevicePath of Device
            /// </summary>
            public String DevicePath
            {
                get
                {
                    return _devicePath;
                }
            }
            /// <summary>
            /// Get DeviceHandleOpen
            /// If DeviceHandle ist not open function around not work!
            /// </summary>
            public bool DeviceHandleopen
            {
                get
                {
                    return _deviceHandleopen;
                }
            }
            /// <summary>
            /// Get DeviceHandle
            /// </summary>
            public IntPtr DeviceHandle
            {
                get
                {
                    return _deviceHandle;
                }
            }
            /// <summary>
            /// Get WinUsbHandleOpen
            /// If WinUsbHandle is not open function around not work!
            /// </summary>
            public bool WinUsbHandleopen
            {
                get
                {
                    return _winUsbHandleopen;
                }
            }
            #endregion PROP

            #region ENUM
            public enum UsbInterfaceError
            {
                /// <summary>
                /// UsbInterfaceError  OK
                /// </summary>
                ok,
                /// <summary>
                /// Device Handle not open error
                /// </summary>
                DeviceHandleError,
                /// <summary>
                /// Returned by openDeviceHandle when a device handle is already open.
                /// </summary>
                DeviceHandleIsOpen,
                /// <summary>
                /// WinUsb-Device not open
                /// </summary>
                DeviceNotOpen,
                /// <summary>
                /// WinUsb-ERROR "WinUsbHandle Not Open"
                /// </summary>
                WinUsbNotOpen,
                /// <summary>
                /// WinUsb-ERROR
                /// </summary>
                NullPtr,
                /// <summary>
                /// WinUsb-ERROR "QueryInterfaceError"
                /// </summary>
                QueryInterfaceError,
                /// <summary>
                /// WinUsb-ERROR "QueryPipeError"
                /// </summary>
                QueryPipeError,
                /// <summary>
                /// WinUsb-ERROR "FlushPipeError"
                /// </summary>
                FlushPipeError,
                /// <summary>
                /// WinUsb-ERROR "SetPipePolicyError"
                /// </summary>
                SetPipePolicyError,
                /// <summary>
                /// WinUsb-ERROR "PipeWriteError"
                /// </summary>
                PipeWriteError,
                /// <summary>
                /// Read Timeout occurs
                /// </summary>
                ReadTimeout,
                /// <summary>
                /// WinUsb-ERROR "PipeReadError"
                /// </summary>
                PipeReadError,
                /// <summary>
                /// WinUsb-ERROR "CancelError"
                /// </summary>
                CancelError,
                /// <summary>
                /// WinUsb-ERROR "CloseError"
                /// </summary>
                CloseError
            }
            #endregion ENUM

            #region PUB
            /// <summary>
            /// Makes up to three CreateFile attempts, pausing 200 ms after an attempt that reports
            /// an error. Only a handle equal to -1 (INVALID_HANDLE_VALUE) counts as failure. The
            /// handle is opened for read and write with shared read/write access and the overlapped
            /// flag, which WinUSB needs for initialisation and for overlapped reads.
            /// </summary>
            public UsbInterfaceError openDeviceHandle(String Path)
            {
                _devicePath = Path;
                if (_deviceHandleopen)
                {
                    return UsbInterfaceError.DeviceHandleIsOpen;
                }

                for (int i = 0; i < 3; i++)
                {
                    // A handle of 0 (never opened) or -1 (failed attempt) triggers a new attempt.
                    // Once a valid handle is held, the remaining loop passes do nothing.
                    if (_deviceHandle.ToInt32() <= 0)
                    {
                        _deviceHandle = NativeMethods.CreateFile(Path,
                                                                    NativeMethods.EFileAccess.GenericRead | NativeMethods.EFileAccess.GenericWrite,
                                                                    NativeMethods.EFileShare.Read | NativeMethods.EFileShare.Write,
                                                                    IntPtr.Zero,
                                                                    NativeMethods.ECreationDisposition.OpenExisting,
                                                                    NativeMethods.EFileAttributes.Normal
                                                                    | NativeMethods.EFileAttributes.Overlapped,
                                                                    IntPtr.Zero);
                        _lasterror = NativeMethods.GetLastError();
                        if (_lasterror != 0)
                        {
                            System.Threading.Thread.Sleep(200);
                        }
                    }
                }

                if (_deviceHandle.ToInt32() == -1)
                {
                    /*ERROR*/
                    _deviceHandleopen = false;
                    return UsbInterfaceError.DeviceHandleError;
                }
                else
                {
                    /*OK*/
                    _deviceHandleopen = true;
                    return UsbInterfaceError.ok;
                }
            }
            /// <summary>
            /// Cancel all pending Pipe-R/W IO
            /// </summary>
            public UsbInterfaceError cancelIO()
            {
                // With no handle open there is nothing to cancel, so this counts as success.
                if (!_deviceHandleopen)
                {
                    return UsbInterfaceError.ok;
                }
                else
                {
                    // With a null OVERLAPPED pointer, CancelIoEx cancels all pending I/O on this
                    // handle from any thread of the process, including overlapped reads still in
                    // flight.
                    if (!NativeMethods.CancelIoEx(_deviceHandle, IntPtr.Zero))
                    {
                        /*ERROR*/
                        return UsbInterfaceError.CancelError;
                    }
                    else
                    {
                        /*OK*/
                        return UsbInterfaceError.ok;
                    }
                }
            }
            /// <summary>
            /// If CloseHandle fails, the flag, handle and path are left unchanged so the close can
            /// be retried. Calling it with no handle open returns ok.
            /// </summary>
            public UsbInterfaceError closeDeviceHandle()
            {
                if (_deviceHandleopen)
                {
                    if (!NativeMethods.CloseHandle(_deviceHandle))
                    {
                        /*ERROR*/
                        return UsbInterfaceError.CloseError;
                    }
                    else
                    {
                        /*OK*/
                        _deviceHandleopen = false;
                        _deviceHandle = IntPtr.Zero;
                        _devicePath = String.Empty;
                        return UsbInterfaceError.ok;
                    }
                }
                else
                {
                    return UsbInterfaceError.ok;
                }
            }
            /// <summary>
            /// Requires an open device handle. It returns ok without re-initialising when WinUSB is
            /// already open. A WinUsb_Initialize failure reports DeviceNotOpen, the same code as a
            /// missing device handle, and leaves the Win32 reason in _lasterror.
            /// </summary>
            public UsbInterfaceError openWinUsbDevice()
            {
                if (!_deviceHandleopen)
                {
                    return UsbInterfaceError.DeviceNotOpen;
                }
                else if (_winUsbHandleopen)
                {
                    /*OK*/
                    return UsbInterfaceError.ok;
                }
                else if (!NativeMethods.WinUsb_Initialize(_deviceHandle, out _winUsbHandle))
                {
                    /*ERROR*/
                    _lasterror = NativeMethods.GetLastError();
                    return UsbInterfaceError.DeviceNotOpen;
                }
                else
                {
                    /*OK*/
                    _lasterror = 0;
                    _winUsbHandleopen = true;
                    return UsbInterfaceError.ok;
                }
            }
            /// <summary>
            /// Returns WinUsbNotOpen when nothing is open, which Dispose ignores. The result of
            /// WinUsb_Free is not checked, so the state is always cleared.
            /// </summary>
            public UsbInterfaceError closeWinUsbDevice()
            {
                if (!_winUsbHandleopen)
                {
                    return UsbInterfaceError.WinUsbNotOpen;
                }
                else
                {
                    NativeMethods.WinUsb_Free(_winUsbHandle);
                    _winUsbHandleopen = false;
                    _winUsbHandle = IntPtr.Zero;
                    return UsbInterfaceError.ok;
                }
            }
            /// <summary>
            /// The out descriptor is filled with a default from NativeMethods first, so callers get
            /// a value even when WinUSB is not open or the query fails.
            /// </summary>
            public UsbInterfaceError getWinUsbInterfaceDescription(Byte AlternateSettingNumber, out NativeMethods.USB_INTERFACE_DESCRIPTOR UsbAltInterfaceDescriptor)
            {
                UsbAltInterfaceDescriptor = NativeMethods.getUSB_INTERFACE_DESCRIPTOR();

                if (_winUsbHandleopen)
                {
                    if (!NativeMethods.WinUsb_QueryInterfaceSettings(_winUsbHandle, AlternateSettingNumber, out UsbAltInterfaceDescriptor))
                    {
                        /*ERROR*/
                        _lasterror = NativeMethods.GetLastError();
                        return UsbInterfaceError.QueryInterfaceError;
                    }
                    else
                    {
                        /*OK*/
                        _lasterror = 0;
                        return UsbInterfaceError.ok;
                    }
                }
                else
                {
                    return UsbInterfaceError.WinUsbNotOpen;
                }
            }
            /// <summary>
            /// Like the interface query, the out structure gets a default before the WinUSB check.
            /// PipeIndex selects an endpoint within the given alternate setting.
            /// </summary>
            public UsbInterfaceError getWinUsbPipeDescription(Byte AlternateSettingNumber, Byte PipeIndex, out NativeMethods.WINUSB_PIPE_INFORMATION PipeInformation)
            {
                PipeInformation = NativeMethods.getWINUSB_PIPE_INFORMATION();

                if (_winUsbHandleopen)
                {
                    if (!NativeMethods.WinUsb_QueryPipe(_winUsbHandle, AlternateSettingNumber, PipeIndex, out PipeInformation))
                    {
                        /*ERROR*/
                        _lasterror = NativeMethods.GetLastError();
                        return UsbInterfaceError.QueryPipeError;
                    }
                    else
                    {
                        /*OK*/
                        _lasterror = 0;
                        return UsbInterfaceError.ok;
                    }
                }
                else
                {
                    return UsbInterfaceError.WinUsbNotOpen;
                }
            }
            /// <summary>
            /// ValueLength is the size in bytes of the policy value passed through Value. The value
            /// goes to WinUsb_SetPipePolicy by reference.
            /// </summary>
            public UsbInterfaceError setWinUsbPipePolicy(byte PipeID, uint PolicyType, uint ValueLength, ref IntPtr Value)
            {
                if (_winUsbHandleopen)
                {
                    if (!NativeMethods.WinUsb_SetPipePolicy(_winUsbHandle, PipeID, PolicyType, ValueLength, ref Value))
                    {
                        /*ERROR*/
                        _lasterror = NativeMethods.GetLastError();
                        return UsbInterfaceError.SetPipePolicyError;
                    }
                    else
                    {
                        /*OK*/
                        _lasterror = 0;
                        return UsbInterfaceError.ok;
                    }
                }
                else
                {
                    return UsbInterfaceError.WinUsbNotOpen;
                }
            }
            /// <summary>
            /// Takes readlock so a flush cannot run while a read on this instance is inside
            /// WinUsb_ReadPipe.
            /// </summary>
            public UsbInterfaceError flushWinUsbPipe(byte PipeID)
            {
                if (_winUsbHandleopen)
                {
                    lock (readlock)
                    {
                        if (!NativeMethods.WinUsb_FlushPipe(_winUsbHandle, PipeID))
                        {
                            /*ERROR*/
                            _lasterror = NativeMethods.GetLastError();
                            return UsbInterfaceError.FlushPipeError;
                        }
                        else
                        {
                            /*OK*/
                            _lasterror = 0;
                            return UsbInterfaceError.ok;
                        }
                    }
                }
                else
                {
                    return UsbInterfaceError.WinUsbNotOpen;
                }
            }
            /// <summary>
            /// On entry length is the number of bytes to send. On return it holds the bytes
            /// actually transferred. tmplen keeps the requested count because length itself is
            /// passed by reference as the output. A null OVERLAPPED makes the write synchronous.
            /// </summary>
            public UsbInterfaceError writeWinUsbPipe(byte PipeID, byte[] Buffer, ref uint length)
            {
                if (_winUsbHandleopen)
                {
                    uint tmplen = length;
                    lock (writelock)
                    {
                        if (!NativeMethods.WinUsb_WritePipe(_winUsbHandle, PipeID, Buffer, tmplen, ref length, IntPtr.Zero))
                        {
                            /*ERROR*/
                            _lasterror = NativeMethods.GetLastError();
                            return UsbInterfaceError.PipeWriteError;
                        }
                        else
                        {
                            /*OK*/
                            _lasterror = 0;
                            return UsbInterfaceError.ok;
                        }
                    }
                }
                else
                {
                    return UsbInterfaceError.WinUsbNotOpen;
                }
            }
            /// <summary>
            /// Synchronous read: length is the buffer size to request on entry and the byte count
            /// received on return. A timeout with some data counts as success, so callers must
            /// check length rather than assume a full buffer.
            /// </summary>
            public unsafe UsbInterfaceError readWinUsbPipe(byte PipeID, byte[] Buffer, ref uint length)
            {
                if (_winUsbHandleopen)
                {
                    uint tmplen = length;
                    lock (readlock)
                    {
                        if (!NativeMethods.WinUsb_ReadPipe(_winUsbHandle, PipeID, Buffer, tmplen, ref length, null))
                        {
                            /*ERROR*/
                            _lasterror = NativeMethods.GetLastError();

                            // Example: requesting 512 bytes and timing out after 64 arrive returns
                            // ok with length 64, while _lasterror keeps the timeout code. Timing
                            // out with 0 bytes returns ReadTimeout.
                            if (_lasterror == (UInt32)NativeMethods.Win32ErrorCode.ERROR_SEM_TIMEOUT)
                            {
                                if (length > 0)
                                {
                                    //Error 121 but length >0 than use data
                                    return UsbInterfaceError.ok;
                                }
                                else
                                {
                                    return UsbInterfaceError.ReadTimeout;
                                }
                            }
                            else
                            {
                                return UsbInterfaceError.PipeReadError;
                            }
                        }
                        else
                        {
                            /*OK*/
                            _lasterror = 0;
                            return UsbInterfaceError.ok;
                        }
                    }
                }
                else
                {
                    return UsbInterfaceError.WinUsbNotOpen;
                }
            }
            /// <summary>
            /// Issues a read bound to the caller's OVERLAPPED. ERROR_IO_PENDING is reported as ok
            /// because the read is queued. length is only meaningful once the operation completes,
            /// and Buffer and nov must stay valid until then. readlock is held only while the
            /// request is issued, not while it is pending.
            /// </summary>
            public unsafe UsbInterfaceError readWinUsbOverlappedPipe(byte PipeID, byte[] Buffer, ref uint length, NativeOverlapped* nov)
            {
                if (_winUsbHandleopen)
                {
                    uint tmplen = length;
                    lock (readlock)
                    {
                        if (!NativeMethods.WinUsb_ReadPipe(_winUsbHandle, PipeID, Buffer, tmplen, ref length, nov))
                        {
                            /*ERROR*/
                            _lasterror = NativeMethods.GetLastError();

                            if (_lasterror != (UInt32)NativeMethods.Win32ErrorCode.ERROR_IO_PENDING)
                            {
                                /*ERROR*/
                                return UsbInterfaceError.PipeReadError;
                            }
                            else
                            {
                                /*OK*/
                                return UsbInterfaceError.ok;
                            }
                        }
                        else
                        {
                            /*OK*/
                            return UsbInterfaceError.ok;
                        }
                    }
                }
                else
                {
                    return UsbInterfaceError.WinUsbNotOpen;
                }
            }
            #endregion PUB
        }
    }
}
