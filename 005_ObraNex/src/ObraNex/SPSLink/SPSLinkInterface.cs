/*
 * Drives a USB bulk device through WinUSB. It wraps outgoing payloads in framed, CRC-checked
 * blocks and parses incoming bytes back into blocks. openDevice checks the interface and both bulk
 * pipes and sets the ready flags. A ByteBuffer made by createInputBuffer is then filled either by
 * a dedicated read thread (startAsyncRead) or by overlapped reads completed on the thread pool
 * (startIOCPRead), and readBlock pulls framed blocks out of it. operateBlock and operateDevice
 * route each block by its header data type to the registered callbacks, while sendCommand and the
 * commandAck handling share a pending/ok/fail state timed by a stopwatch. closeDevice, also
 * reached through Dispose, stops whichever reader runs and disposes the USB interface.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Linq;
using System.Diagnostics;

namespace ObraNex.SPSLink
{
   public partial class SPSLinkInterface : IDisposable
   {
      /// <summary>
      /// Created eagerly; openDevice creates a new one only if this field is null, and closeDevice
      /// disposes it without clearing the reference.
      /// </summary>
      WinUSBInterface _usbInterface = new WinUSBInterface();
      string _deviceName = String.Empty;
      SPSLinkInterfaceError _lastError;
      /// <summary>
      /// Four-byte delimiters that open and close every block: readBlock scans for StartToken[0]
      /// and then compares the next three bytes, and writeBlock appends EndToken after the payload.
      /// On little-endian Windows the BlockStart value 0x5350533C that writeBlock marshals produces
      /// exactly the StartToken bytes.
      /// </summary>
      byte[] StartToken = { 0x3C, 0x53, 0x50, 0x53 };
      byte[] EndToken = { 0x73, 0x70, 0x73, 0x3E };
      int _id;
      /// <summary>
      /// Used as milliseconds in several places: as the pipe timeout policy set by openDevice (so
      /// it must be set before opening), in the Join and Sleep waits when stopping readers, and as
      /// the readBlock retry limit _transferTimeout/10 + 50. For example, 600 gives 110 retries.
      /// </summary>
      uint _transferTimeout = 600;
      bool _asyncRead = false;
      bool _interfaceOk = false;
      bool _outPipeOk = false;
      bool _inPipeOk = false;
      bool _deviceOk = false;
      long _lastSample = 0;
      ByteBuffer inBuffer = null;
      /// <summary>
      /// Shared between the legacy read thread, the IOCP callback and callers, hence volatile. The
      /// thread sets _asyncStoped when its loop exits, and _asyncError is polled by readBlock to
      /// abort waiting.
      /// </summary>
      volatile bool _asyncStoped = false;
      volatile bool _asyncError = false;
      Thread asyncReadThread = null;
      SPSLinkInterfaceError _lastAsyncError = SPSLinkInterfaceError.ok;
      object readBlocklock = new object();
      Stopwatch _cmdStopWatch = new Stopwatch();
      double _defaultSendTimeout = 500.0;  //overall timeout in ms until command is considered to have failed if no ACK received
       
      /// <summary>
      /// Count of overlapped reads kept outstanding at once by startIOCPRead. readBlock also uses
      /// it as the 10 ms sleep between buffer polls.
      /// </summary>
      const int nrSimultanousIOs = 10; //nr of simultanous read ios
      /// <summary>
      /// 0xC80 is 3200 bytes. It is the size of each overlapped buffer and of the legacy thread's
      /// read buffer.
      /// </summary>
      const uint bufferSize = 0xC80;   //3200byte readbuffersize per io
      #region
      /// <summary>
      /// Three parallel arrays sharing one index. Each Overlapped's OffsetLow carries that index so
      /// ReadIOCompletionCallback can find the buffer that was filled.
      /// </summary>
      byte[][] ioBuffers;
      System.Threading.Overlapped[] overlappeds;
      unsafe System.Threading.NativeOverlapped*[] nativeOverlappeds;
      bool _iocpRunning = false;
      /// <summary>
      /// Counts consecutive failed completions. Any error-free, non-empty completion resets it, and
      /// going above 25 stops the IOCP reader.
      /// </summary>
      int iocpErrorCounter = 0;
     #endregion

      /// <summary>
      /// Written into each block header by writeBlock, then advanced, wrapping from 0xFFFF back to
      /// 0.
      /// </summary>
      ushort SerFrameNumber = 0;
      public enum SPSLinkCmdState
      {
         ok,
         pending,
         fail
      };
      /// <summary>
      /// Allows one command in flight. sendCommand sets pending; a commandAck block handled by
      /// operateBlock or operateBlockLocal turns it into ok, or into fail if the ack came after
      /// DefaultSendTimeout. sendCommand reports a fail once and then resets it to ok.
      /// </summary>
      SPSLinkCmdState _cmdState = SPSLinkCmdState.ok;
      /// <summary>
      /// Payload of the last commandAck that arrived while a command was pending. Only operateBlock
      /// stores it; operateBlockLocal does not.
      /// </summary>
      byte[] _lastCMDData = null;

      UInt32 lastCommand = 0;

      /// <summary>
      /// src is the interface that parsed the block; data is the block payload with the 18-byte
      /// header and 4-byte end token removed by stripSPSLinkBlock.
      /// </summary>
      public delegate void OperateCallBack(SPSLinkInterface src, byte[] data);

      OperateCallBack _protokollCB;
      OperateCallBack _commandCB;
      OperateCallBack _commandAckCB;
      OperateCallBack _emptyBlockCB;
      OperateCallBack _dataCB;
      OperateCallBack _sampleCB;
      OperateCallBack _unknownCB;

      public SPSLinkInterface()
      {
      }

      #region structs
      /// <summary>
      /// Values travel as the header's DataType byte. operateBlock switches on that raw byte, so
      /// any byte not listed here reaches UnknownCB.
      /// </summary>
      [Flags]
      public enum SPSLinkFrameTypes : byte
      {
         reserves = 0x00,
         Protokoll = 0x01,
         command = 0x02,
         emptyBlock = 0x03,
         Data = 0x04,
         SampleFrame = 0x05,
         commandAck = 0x06,
      };

      /// <summary>
      /// Returned by nearly every public method, and usually also stored in _lastError so LastError
      /// shows the outcome of the latest call.
      /// </summary>
      public enum SPSLinkInterfaceError
      {
         ok,
         NullPtr,
         invalidPath,
         invalidParameter,
         cannotOpenWinUsb,
         interfaceDesriptorError,
         noSPSLinkDevice,
         outPipeError,
         inPipeError,
         noInBuffer,
         DeviceNotacessible,
         asyncOverflow,
         asyncReadError,
         readError,
         writeError,
         readTimeout,
         writeTimeout,
         CRCError,
         DataBlockToLong,
         prevCmdFailed,
         cmdPending,
         noValidBlock,
         operateDeviceTimeout

      }
      #endregion

      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }
      /// <summary>
      /// Ignores cleanManaged and always closes the device, which stops any running reader first.
      /// </summary>
      protected virtual void Dispose(bool cleanManaged)
      {
         closeDevice();
      }


      #region properties
      public WinUSBInterface UsbInterface {get { return _usbInterface; } }
      public string DeviceName
      {
         get { return _deviceName; }
         set { _deviceName = value; }
      }

      public SPSLinkInterfaceError LastError { get { return _lastError; } }

      public int Id
      {
         get { return _id; }
         set { _id = value; }
      }
      /// <summary>
      /// Both start methods set this to true. readBlock uses it to choose between polling the
      /// buffer and reading the pipe directly, and operateDevice refuses to run while it is false.
      /// </summary>
      public bool AsyncRead
      {
         get { return _asyncRead; }
         set { _asyncRead = value; }
      }
      public bool InterfaceOk { get { return _interfaceOk; } }
      public bool OutPipeOk { get { return _outPipeOk; } }
      public bool InPipeOk {  get { return _inPipeOk; } }
      public bool DeviceOk { get { return _deviceOk; } }

      public uint TransferTimeout
      {
         get { return _transferTimeout; }
         set { _transferTimeout = value; }
      }
      public long LastSample
      {
         get { return _lastSample; }
         set { _lastSample = value; }
      }

      #endregion

      #region device handling
      /// <summary>
      /// Opens the device at Path and validates it step by step: device handle, WinUSB handle,
      /// interface descriptor 0, bulk OUT pipe, bulk IN pipe, then pipe policies. The first failing
      /// step sets _lastError and returns its error, leaving _deviceOk false, so every data method
      /// refuses to work.
      /// </summary>
      public SPSLinkInterfaceError openDevice(string Path)
      {
         _lastError = SPSLinkInterfaceError.ok;
         
         if (_usbInterface == null)
         {
            _usbInterface = new WinUSBInterface();
         }
         // Closes handles from an earlier open first, so openDevice can be called again on the
         // same instance.
         if (_usbInterface.WinUsbHandleopen)
         {
            _usbInterface.closeWinUsbDevice();
         }
         if (_usbInterface.DeviceHandleopen)
         {
            _usbInterface.closeDeviceHandle();
         }

         if (_usbInterface.openDeviceHandle(Path) != WinUSBInterface.UsbInterfaceError.ok)
         {
            _lastError = SPSLinkInterfaceError.invalidPath;
            return SPSLinkInterfaceError.invalidPath;
         }

         if (_usbInterface.openWinUsbDevice() != WinUSBInterface.UsbInterfaceError.ok)
         {
            _lastError = SPSLinkInterfaceError.cannotOpenWinUsb;
            return SPSLinkInterfaceError.cannotOpenWinUsb;
         }

         NativeMethods.USB_INTERFACE_DESCRIPTOR desc = new NativeMethods.USB_INTERFACE_DESCRIPTOR();
         if (_usbInterface.getWinUsbInterfaceDescription(0,out desc) != WinUSBInterface.UsbInterfaceError.ok)
         {
            _lastError = SPSLinkInterfaceError.interfaceDesriptorError;
            return SPSLinkInterfaceError.interfaceDesriptorError;
         }

         // Accepts only an interface with exactly two endpoints, string index 0 and class 0xFF,
         // the USB vendor-specific class.
         _interfaceOk = ((desc.bNumEndpoints == 2)&&(desc.iInterface == 0) && (desc.bInterfaceClass == 0xFF));

         if (!_interfaceOk)
         {
            _lastError = SPSLinkInterfaceError.noSPSLinkDevice;
            return SPSLinkInterfaceError.noSPSLinkDevice;
         }

         NativeMethods.WINUSB_PIPE_INFORMATION OutPipe= new NativeMethods.WINUSB_PIPE_INFORMATION();
         if (_usbInterface.getWinUsbPipeDescription(0, 0, out OutPipe )!= WinUSBInterface.UsbInterfaceError.ok)
         {
            _lastError = SPSLinkInterfaceError.outPipeError;
            return SPSLinkInterfaceError.outPipeError;
         }

         // Pipe index 0 must be bulk endpoint 0x01 (OUT) and pipe index 1 must be bulk endpoint
         // 0x81 (IN, marked by the 0x80 direction bit). The read and write calls below use these
         // fixed addresses.
         _outPipeOk = ((OutPipe.PipeId == 0x01) && (OutPipe.PipeType == NativeMethods.USBD_PIPE_TYPE.UsbdPipeTypeBulk));
         if (!_outPipeOk)
         {
            _lastError = SPSLinkInterfaceError.outPipeError;
            return SPSLinkInterfaceError.outPipeError;
         }
         // The policy value is passed in the IntPtr itself with length 4, here carrying the
         // transfer timeout for the OUT pipe.
         uint tmp = _transferTimeout;
         IntPtr policyValueBuffer = new IntPtr(tmp);
         if (_usbInterface.setWinUsbPipePolicy(OutPipe.PipeId, 0x03, 4, ref policyValueBuffer) != WinUSBInterface.UsbInterfaceError.ok)
         {
            _lastError = SPSLinkInterfaceError.outPipeError;
            return SPSLinkInterfaceError.outPipeError;
         }

         NativeMethods.WINUSB_PIPE_INFORMATION IN1Pipe = new NativeMethods.WINUSB_PIPE_INFORMATION();
         if (_usbInterface.getWinUsbPipeDescription(0, 1, out IN1Pipe) != WinUSBInterface.UsbInterfaceError.ok)
         {
            _lastError = SPSLinkInterfaceError.inPipeError;
            return SPSLinkInterfaceError.inPipeError;
         }
         _inPipeOk = (IN1Pipe.PipeId == 0x81) && (IN1Pipe.PipeType == NativeMethods.USBD_PIPE_TYPE.UsbdPipeTypeBulk);
         if (!_inPipeOk)
         {
            _lastError = SPSLinkInterfaceError.inPipeError;
            return SPSLinkInterfaceError.inPipeError;
         }

         // Flushing discards whatever the IN pipe already holds, so reading starts with data that
         // arrives after the open.
         if (_usbInterface.flushWinUsbPipe(IN1Pipe.PipeId) != WinUSBInterface.UsbInterfaceError.ok)
         {
            _lastError = SPSLinkInterfaceError.inPipeError;
            return SPSLinkInterfaceError.inPipeError;
         }
         // The results of these IN-pipe policy calls are ignored, and the value 1 is reused for
         // three policy types. Only the final 0x06 call can make openDevice fail.
         policyValueBuffer = new IntPtr(_transferTimeout);
         _usbInterface.setWinUsbPipePolicy(IN1Pipe.PipeId, 0x03, 4, ref policyValueBuffer);
         policyValueBuffer = new IntPtr(1); //auto clear stall
         _usbInterface.setWinUsbPipePolicy(IN1Pipe.PipeId, 0x02, 4, ref policyValueBuffer);
         _usbInterface.setWinUsbPipePolicy(IN1Pipe.PipeId, 0x05, 4, ref policyValueBuffer);
         _usbInterface.setWinUsbPipePolicy(IN1Pipe.PipeId, 0x09, 4, ref policyValueBuffer);
         policyValueBuffer = new IntPtr(0);
         _usbInterface.setWinUsbPipePolicy(IN1Pipe.PipeId, 0x07, 4, ref policyValueBuffer);

         policyValueBuffer = new IntPtr(0); //disables short packet detection, workaround if sps device does not report zero-size packets
         if (_usbInterface.setWinUsbPipePolicy(IN1Pipe.PipeId, 0x06, 4, ref policyValueBuffer) != WinUSBInterface.UsbInterfaceError.ok)
         {
            _lastError = SPSLinkInterfaceError.inPipeError;
            return SPSLinkInterfaceError.inPipeError;
         }

         // Set only after every check above has passed. readBlock, writeBlock, sendCommand and
         // both start methods require it.
         _deviceOk = true;
         _lastError = SPSLinkInterfaceError.ok;
         return SPSLinkInterfaceError.ok;
      }

      /// <summary>
      /// Stops the legacy thread and the IOCP reader if either is running, clears all readiness
      /// flags and disposes the WinUSB wrapper. _lastError ends up ok even when the stop calls had
      /// something to report.
      /// </summary>
      public void closeDevice()
      {
         _lastError = SPSLinkInterfaceError.ok;
         if (_asyncRead)
         {
            stopAsyncRead();
         }
         if (_iocpRunning)
         {
            stopIOCPRead();
         }
         _deviceOk = false;
         _outPipeOk = false;
         _inPipeOk = false;
         _interfaceOk = false;

         if (_usbInterface != null)
         {
            _usbInterface.Dispose();
         }
      }
      #endregion

      /// <summary>
      /// Must run before startAsyncRead, startIOCPRead or readBlock. Calling it again replaces the
      /// buffer and drops any bytes it held.
      /// </summary>
      public void createInputBuffer(int size)
      {
         inBuffer = new ByteBuffer(size);
      }
      /// <summary>
      /// Returns 0 instead of failing when no buffer has been created yet.
      /// </summary>
      public int getInputBufferLevel()
      {
         if (inBuffer != null)
         {
            return inBuffer.Count;
         }
         return 0;
      }
      public void ClearInputBuffer()
      {
         inBuffer.emptyBuffer();
      }
      public SPSLinkInterfaceError LastAsyncError { get { return _lastAsyncError; } }

      #region async read legacy

      /// <summary>
      /// Requires an input buffer and an opened device; calling it while a reader is already marked
      /// active returns ok and does nothing. It raises the whole process to High priority and runs
      /// the reader as a Highest-priority background thread, so the thread does not keep the
      /// process alive at exit.
      /// </summary>
      public SPSLinkInterfaceError startAsyncRead()
      {
         _lastError = SPSLinkInterfaceError.ok;
         if (inBuffer == null)
         {
            _lastError = SPSLinkInterfaceError.noInBuffer;
            return SPSLinkInterfaceError.noInBuffer;
         }
         if (!_deviceOk)
         {
            _lastError = SPSLinkInterfaceError.DeviceNotacessible;
            return SPSLinkInterfaceError.DeviceNotacessible;
         }
         if (_asyncRead)
         {
            return SPSLinkInterfaceError.ok;
         }
         _asyncStoped = false;
         _asyncError = false;

         using (Process thisproc = Process.GetCurrentProcess())
         {
            thisproc.PriorityClass = ProcessPriorityClass.High;
         }
         asyncReadThread = new Thread(() => asyncReadThreadFunction(this));
         asyncReadThread.Priority = ThreadPriority.Highest;
         asyncReadThread.Name = string.Format("{0}_ReadThread", _deviceName);
         asyncReadThread.IsBackground = true;
         // Set before Start so the thread's while condition is already true on its first check.
         _asyncRead = true;

         asyncReadThread.Start();

         _lastAsyncError = SPSLinkInterfaceError.ok;
         return SPSLinkInterfaceError.ok;
      }
      /// <summary>
      /// Clearing _asyncRead ends the reader loop once its current pipe read returns. The thread is
      /// given _transferTimeout + 50 ms to finish (650 ms at the default 600) before it is aborted.
      /// Every error field is reset to ok afterwards.
      /// </summary>
      public SPSLinkInterfaceError stopAsyncRead()
      {
         _asyncRead = false;
         if (!_asyncStoped)
         {
            if (asyncReadThread != null)
            {
               if (!asyncReadThread.Join((int)_transferTimeout + 50))
               {
                  asyncReadThread.Abort();
                  Thread.Sleep(50);
                  _asyncStoped = true;
               }
            }
         }
         _asyncError = false;
         _lastAsyncError = SPSLinkInterfaceError.ok;
         _lastError = SPSLinkInterfaceError.ok;

         return SPSLinkInterfaceError.ok;
      }
      /// <summary>
      /// Static body of the legacy reader thread. It repeatedly reads up to bufferSize bytes from
      /// endpoint 0x81 and appends them to the instance's inBuffer until _asyncRead is cleared,
      /// either by stopAsyncRead or by the thread itself on errors.
      /// </summary>
      static void asyncReadThreadFunction(SPSLinkInterface devinterface)
      {

         if (devinterface == null)
         {
            return;
         }
         if ((!devinterface._deviceOk) || (devinterface.inBuffer == null))
         {
            return;
         }
         SPSLinkInterface iface = devinterface;
         WinUSBInterface.UsbInterfaceError uerr;
         byte[] buffer = new byte[bufferSize];
         uint nrbytes = bufferSize;
         int tmp;
         uint tout = 0;
         while (iface._asyncRead)
         {
            nrbytes = bufferSize;

            uerr = iface._usbInterface.readWinUsbPipe(0x81, buffer, ref nrbytes);
            if (uerr == WinUSBInterface.UsbInterfaceError.ok)
            {
               tout = 0;
               tmp = (int)nrbytes;
               // ToArray hands insertBlock a copy of the reused read buffer. A negative result is
               // recorded as asyncOverflow, but reading continues.
               if (iface.inBuffer.insertBlock(buffer.ToArray<byte>(), tmp) < 0)
               {
                  iface._lastAsyncError = SPSLinkInterfaceError.asyncOverflow;
               }
            }
            else
            {
               // Timeouts are tolerated while no data flows; tout is reset by every successful
               // read, and only the 21st consecutive timeout stops the thread and flags
               // asyncReadError.
               if (uerr == WinUSBInterface.UsbInterfaceError.ReadTimeout)
               {
                  tout++;
                  if (tout > 20)
                  {
                     iface._asyncError = true;
                     iface._asyncRead = false;
                     iface._lastAsyncError = SPSLinkInterfaceError.asyncReadError;
                  }
               }
               else
               {
                  // Any error other than a timeout stops the reader at once; readBlock then sees
                  // _asyncError and returns asyncReadError.
                  iface._asyncError = true;
                  iface._asyncRead = false;
                  iface._lastAsyncError = SPSLinkInterfaceError.asyncReadError;
               }
            }
         }
         // Tells stopAsyncRead that the thread finished by itself, so it does not need to join or
         // abort it.
         iface._asyncStoped = true;
      }

      #endregion

      #region io completion port read
      /// <summary>
      /// Binds the device handle to the thread pool so that completions run
      /// ReadIOCompletionCallback. It packs nrSimultanousIOs Overlapped objects, each pinning its
      /// own 3200-byte buffer, and issues that many overlapped reads. It also sets _asyncRead, so
      /// readBlock uses polling mode and operateDevice accepts the call. The results of the initial
      /// read calls are ignored.
      /// </summary>
      public unsafe SPSLinkInterfaceError startIOCPRead()
      {

         _lastError = SPSLinkInterfaceError.ok;
         if (inBuffer == null)
         {
            _lastError = SPSLinkInterfaceError.noInBuffer;
            return SPSLinkInterfaceError.noInBuffer;
         }
         if (!_deviceOk)
         {
            _lastError = SPSLinkInterfaceError.DeviceNotacessible;
            return SPSLinkInterfaceError.DeviceNotacessible;
         }
         if (_iocpRunning)
         {
            return SPSLinkInterfaceError.ok;
         }
         _asyncStoped = false;
         _asyncError = false;

         ThreadPool.BindHandle(_usbInterface.DeviceHandle);

         ioBuffers = new byte[nrSimultanousIOs][];
         overlappeds = new Overlapped[nrSimultanousIOs];
         nativeOverlappeds = new NativeOverlapped*[nrSimultanousIOs];
         for (int i = 0; i < nrSimultanousIOs; i++)
         {
            ioBuffers[i] = new byte[bufferSize];
            overlappeds[i] = new Overlapped();
            overlappeds[i].OffsetLow = i; //store index of io buffer in low word
            nativeOverlappeds[i] = overlappeds[i].Pack(new IOCompletionCallback(ReadIOCompletionCallback), ioBuffers[i]);
         }
         _iocpRunning = true;
         _asyncRead = true;
         uint nrbytes;
         for (int i=0; i<nrSimultanousIOs;i++)
         {
            nrbytes = bufferSize;
            _usbInterface.readWinUsbOverlappedPipe(0x81, ioBuffers[i], ref nrbytes,nativeOverlappeds[i]);
         }

         return SPSLinkInterfaceError.ok;
      }
      /// <summary>
      /// Runs on a thread-pool I/O thread for each finished read. It appends the received bytes to
      /// inBuffer, tracks errors and reissues a read on the same buffer while _iocpRunning is true.
      /// Every exception is caught here, so nothing escapes onto the pool thread.
      /// </summary>
      unsafe void ReadIOCompletionCallback(uint errorCode, uint numBytes, System.Threading.NativeOverlapped* nativeOverlapped)
      {
         try
         {
            if ((nativeOverlapped == null)||((uint)nativeOverlapped == 0))
            {
               return;
            }
            Overlapped ovlapd = Overlapped.Unpack(nativeOverlapped);
            int overlappedIndex = ovlapd.OffsetLow;
            if ((overlappedIndex > nrSimultanousIOs)||(overlappedIndex < 0))
            {
               return;
            }
            // Only completions that succeeded and carried bytes deliver data and reset the error
            // counter. A zero-byte success does neither.
            if ((errorCode == 0) && (numBytes > 0))
            {
               inBuffer.insertBlock(ioBuffers[overlappedIndex], (int)numBytes);
               iocpErrorCounter = 0;
            }
            // Each failed completion counts toward the limit. The codes 0x3E3 and 0x79 are mapped
            // to readError and readTimeout respectively; other codes only count.
            if (errorCode != 0)
            {
               iocpErrorCounter++;
               if (errorCode == 0x3E3)
               {
                  _lastError = SPSLinkInterfaceError.readError;
                  _lastAsyncError = SPSLinkInterfaceError.readError;
               }
               if (errorCode == 0x79)
               {
                  _lastAsyncError = SPSLinkInterfaceError.readTimeout;
               }
               // On the 26th consecutive failure, clearing _iocpRunning stops this and every later
               // completion from reissuing reads. The reads then die out, and readBlock reports
               // asyncReadError through _asyncError.
               if (iocpErrorCounter > 25)
               {
                  _asyncError = true;
                  _iocpRunning = false;
                  _lastAsyncError = SPSLinkInterfaceError.readError;
                  _lastError = SPSLinkInterfaceError.readError;
               }
            }
            // The finished NativeOverlapped is freed and a fresh one is packed for the same index
            // and buffer, keeping the number of outstanding reads constant. Storing it in
            // nativeOverlappeds lets stopIOCPRead free the current one.
            if (_iocpRunning)
            {  //re-issue read overlapped IO
               Overlapped.Free(nativeOverlapped);
               ovlapd = new Overlapped();
               ovlapd.OffsetLow = overlappedIndex;
               nativeOverlappeds[overlappedIndex] = ovlapd.Pack(new IOCompletionCallback(ReadIOCompletionCallback), ioBuffers[overlappedIndex]);
               uint nrbytes = bufferSize;
               _usbInterface.readWinUsbOverlappedPipe(0x81, ioBuffers[overlappedIndex], ref nrbytes, nativeOverlappeds[overlappedIndex]);
            }
         }
         catch (Exception e)
         {

         }
      }
      /// <summary>
      /// Clears both flags so completions stop reissuing reads, then cancels pending I/O. It waits
      /// _transferTimeout + 50 ms for cancelled completions to run, then frees every
      /// NativeOverlapped still held in nativeOverlappeds.
      /// </summary>
      public unsafe SPSLinkInterfaceError stopIOCPRead()
      {
         _asyncRead = false;
         _iocpRunning = false;
         if (nativeOverlappeds == null)
         {
            return SPSLinkInterfaceError.ok;
         }
         if (_usbInterface != null)
         {
            _usbInterface.cancelIO();
         }
         Thread.Sleep((int)_transferTimeout + 50);
         for (int i = 0; i < nrSimultanousIOs; i++)
         {
            if (nativeOverlappeds[i] != null)
            {
               Overlapped.Unpack(nativeOverlappeds[i]);
               Overlapped.Free(nativeOverlappeds[i]);
            }
            
         }
         _lastAsyncError = SPSLinkInterfaceError.ok;
         _lastError = SPSLinkInterfaceError.ok;
         return SPSLinkInterfaceError.ok;
      }

      #endregion
      /// <summary>
      /// Stages of readBlock's parser: start token matched, header validated, end token matched.
      /// </summary>
      enum BlockReadState { init, StartTokenFound, lengthOk, EndTokenFount }

      /// <summary>
      /// Extracts one framed block from inBuffer. A block is an 18-byte header, DataLength payload
      /// bytes and a 4-byte end token, assembled in the 512-byte tmpheader. When more bytes are
      /// needed, it waits for a reader to fill the buffer or reads the pipe directly, until a block
      /// is found or a timeout or error ends the call. The lock serializes concurrent callers on
      /// the shared buffer.
      /// </summary>
      public SPSLinkInterfaceError readBlock(out byte[] resultBlock)
      {
         _lastError = SPSLinkInterfaceError.ok;
         resultBlock = null;
         if ((!_deviceOk) || (inBuffer == null))
         {
            _lastError = SPSLinkInterfaceError.DeviceNotacessible;
            return SPSLinkInterfaceError.DeviceNotacessible;
         }
         lock (readBlocklock)
         {
            bool blockFound = false;
            bool CheckBuffer = false;
            uint BlockTimeout = 0;
            BlockReadState blockstate = BlockReadState.init;
            SPSLinkBlockHeaderStruct blockheader = new SPSLinkBlockHeaderStruct();
            blockheader.DataLength = 0;
            blockheader.CRCCode = 0;
            int blLen = 0;
            byte[] tmpheader = new byte[512];
            byte[] tmpar = null;
            while (!blockFound)
            {
               // check start delimiter
               if (blockstate == BlockReadState.init)
               {
                  CheckBuffer = false;
                  byte start = 0;
                  bool valid = true;
                  // Discards bytes until one equals StartToken[0], but stops scanning once fewer
                  // than 4 bytes remain, so a possible start byte is never consumed without its
                  // three followers.
                  while ((valid) && (start != StartToken[0]))
                  {

                     if (inBuffer.Count < 4)
                     {
                        break;
                     }
                     valid = inBuffer.getNextByte(out start);
                  }
                  if ((valid) && (start == StartToken[0]))
                  {
                     if (inBuffer.Count >= 3)
                     {
                        tmpar = inBuffer.getBlock(3);
                        if ((tmpar != null) && (tmpar.Length >= 3))
                        {
                           if ((tmpar[0] == StartToken[1]) && (tmpar[1] == StartToken[2]) && (tmpar[2] == StartToken[3]))
                           {
                              tmpheader[0] = start;
                              tmpheader[1] = tmpar[0];
                              tmpheader[2] = tmpar[1];
                              tmpheader[3] = tmpar[2];
                              blockstate = BlockReadState.StartTokenFound;
                           }
                           else
                           {
                              // A false start gives the three compared bytes back to the buffer,
                              // so scanning resumes right after the first byte and can still find
                              // a start token inside them.
                              inBuffer.rewind(tmpar.Length);
                              if (inBuffer.Count < 4)
                              {
                                 CheckBuffer = true;
                              }
                              blockstate = BlockReadState.init; //false start found
                           }
                        }
                        else
                        {
                           CheckBuffer = true;
                           if (tmpar != null)
                           {
                              inBuffer.rewind(tmpar.Length);
                           }
                        }
                     }
                     else
                     {
                        CheckBuffer = true;
                     }
                  }
                  else
                  {
                     CheckBuffer = true;
                  }
               }

               //get length
               if (blockstate == BlockReadState.StartTokenFound)
               {
                  // Needs more than 14 buffered bytes before taking the 14 that complete the
                  // 18-byte header.
                  if (inBuffer.Count > 18 - 4)
                  {
                     CheckBuffer = false;
                     byte[] blockrest = inBuffer.getBlock(18 - 4);
                     if ((blockrest != null) && (blockrest.Length >= (18 - 4)))
                     {
                        blLen = blockrest.Length;
                        Buffer.BlockCopy(blockrest, 0, tmpheader, 4, Buffer.ByteLength(blockrest));
                        blockheader = ArrayToBlockHeader(tmpheader);
                        // The header is accepted only if it carries the same address pair
                        // writeBlock writes (receiver 0x0000, sender 0xFFFF) and DataLength is
                        // below 490, so 18 + DataLength + 4 fits in tmpheader. Otherwise the 14
                        // bytes are given back and the search restarts.
                        if ((blLen == (18 - 4)) && (blockheader.DataLength < 512 - 22) && (blockheader.SenderAdress == 0xFFFF) && (blockheader.ReceiverAdress == 0x0000))
                        {
                           blockstate = BlockReadState.lengthOk;
                        }
                        else
                        {
                           inBuffer.rewind(blLen);
                           blockstate = BlockReadState.init;
                        }
                     }
                     else
                     {
                        blockstate = BlockReadState.init;
                     }
                  }
                  else
                  {
                     CheckBuffer = true;
                  }

               }
               if (blockstate == BlockReadState.lengthOk) //test end delimiter of data block
               {
                  // Takes the payload and end token together, placed at offset 18. For DataLength
                  // 10 it reads 14 bytes, pos becomes 14 + 18 - 4 = 28, tmpheader[28..31] must
                  // match EndToken, and the block is 32 bytes long.
                  if (inBuffer.Count >= blockheader.DataLength + 4)
                  {
                     CheckBuffer = false;
                     byte[] blockrest = inBuffer.getBlock(blockheader.DataLength + 4);
                     if (blockrest != null)
                     {
                        blLen = blockrest.Length;
                        Buffer.BlockCopy(blockrest, 0, tmpheader, 18, Buffer.ByteLength(blockrest));
                        int pos = Buffer.ByteLength(blockrest) + 18 - 4;
                        if ((tmpheader[pos] == EndToken[0]) && (tmpheader[pos + 1] == EndToken[1]) && (tmpheader[pos + 2] == EndToken[2]) && (tmpheader[pos + 3] == EndToken[3]))
                        {
                           blockstate = BlockReadState.EndTokenFount;
                        }
                        else
                        {
                           inBuffer.rewind(Buffer.ByteLength(blockrest) + 18 - 5);
                           blockstate = BlockReadState.init;
                        }
                     }
                     else
                     {
                        blockstate = BlockReadState.init;
                     }
                  }
                  else
                  {
                     CheckBuffer = true;
                  }
               }
               if (blockstate == BlockReadState.EndTokenFount)
               {
                  //copy whole block
                  CheckBuffer = false;
                  // The finished block is copied out and checked with the same crc32(block, 8)
                  // call writeBlock uses to fill CRCCode. On CRCError the bytes are already
                  // consumed and resultBlock still holds the rejected block.
                  int localBlockSize = 18 + blockheader.DataLength + 4;
                  resultBlock = new byte[localBlockSize];
                  Buffer.BlockCopy(tmpheader, 0, resultBlock, 0, localBlockSize);
                  if (CRC32.crc32(resultBlock, 8) != blockheader.CRCCode)
                  {
                     return SPSLinkInterfaceError.CRCError;
                  }
                  return SPSLinkInterfaceError.ok;
               }
               // read more data if needed
               if (CheckBuffer)
               {
                  // In async mode each pass sleeps 10 ms and counts passes in which the buffer
                  // grew by no more than 4 bytes. With the default 600 ms timeout, the 111th such
                  // pass in a row returns readTimeout.
                  int BufferLevel = 0;
                 
                  if (_asyncRead)
                  {
                     if (_asyncError)
                     {
                        _lastError = SPSLinkInterfaceError.asyncReadError;
                        return SPSLinkInterfaceError.asyncReadError;
                     }
                     BufferLevel = inBuffer.Count;
                     Thread.Sleep(nrSimultanousIOs); //wait for async read
                     if (inBuffer.Count > (BufferLevel + 4))
                     {
                        BlockTimeout = 0;
                     }
                     else
                     {
                        BlockTimeout++;
                     }
                     if (BlockTimeout > ((_transferTimeout / 10) + 50))
                     {
                        _lastError = SPSLinkInterfaceError.readTimeout;
                        return SPSLinkInterfaceError.readTimeout;
                     }
                  }
                  else
                  { 
                     //try to read data direct via non-aync read
                     byte[] readBuffer = new byte[128];
                     // A direct read fetches at most 128 bytes per attempt, and nrbytes returns
                     // how many actually arrived.
                     uint nrbytes = 128;
                     // A failed direct read sets _lastError and the loop retries; too many failures
                     // in a row (same limit as the async poll) return readError.
                     if (_usbInterface.readWinUsbPipe(0x81, readBuffer, ref nrbytes) == WinUSBInterface.UsbInterfaceError.ok)
                     {
                        BlockTimeout = 0;
                        blLen = (int)nrbytes;
                        inBuffer.insertBlock(readBuffer, blLen);
                     }
                     else
                     {
                        _lastError = SPSLinkInterfaceError.readError;
                        BlockTimeout++;
                        if (BlockTimeout > ((_transferTimeout / 10) + 50))
                        {
                           return SPSLinkInterfaceError.readError;
                        }
                     }
                  }
               }
            }
            _lastError = SPSLinkInterfaceError.ok;
            return SPSLinkInterfaceError.ok;
         } 
      }
      /// <summary>
      /// Frames data as one block and writes it to endpoint 0x01. Data is limited to 490 bytes so
      /// the whole frame stays within 512. The CRC is computed over the frame with CRCCode still 0,
      /// and then only header bytes 4–7 are patched with it. For example, 10 data bytes give a
      /// 32-byte frame.
      /// </summary>
      public SPSLinkInterfaceError writeBlock(byte[] data, SPSLinkFrameTypes Frametype)
      {
         _lastError = SPSLinkInterfaceError.ok;
         if (!_deviceOk)
         {
            _lastError = SPSLinkInterfaceError.DeviceNotacessible;
            return SPSLinkInterfaceError.DeviceNotacessible;
         }
         if (data.Length > 512 - 22)
         {
            _lastError = SPSLinkInterfaceError.DataBlockToLong;
            return SPSLinkInterfaceError.DataBlockToLong;
         }
         SPSLinkBlockHeaderStruct blockheader = new SPSLinkBlockHeaderStruct();
         blockheader.BlockStart = 0x5350533C; //"<SPS"
         blockheader.CRCCode = 0;
         blockheader.ReceiverAdress = 0x0000;
         blockheader.SenderAdress = 0xFFFF;
         blockheader.BlockNumber = SerFrameNumber;
         blockheader.Version = 1;
         blockheader.DataType = (byte)Frametype;
         blockheader.DataLength = (UInt16)data.Length;

         byte[] blockframe = new byte[data.Length + 18 + 4];
         Buffer.BlockCopy(BlockHeaderToArray(blockheader), 0, blockframe, 0, 18);
         Buffer.BlockCopy(data, 0, blockframe, 18, data.Length);
         blockframe[data.Length + 18] = EndToken[0];
         blockframe[data.Length + 19] = EndToken[1];
         blockframe[data.Length + 20] = EndToken[2];
         blockframe[data.Length + 21] = EndToken[3];

         blockheader.CRCCode = CRC32.crc32(blockframe, 8);
         Buffer.BlockCopy(BlockHeaderToArray(blockheader), 4, blockframe, 4, 4);
         // The frame number advances even if the write below fails.
         if (SerFrameNumber == 0xFFFF)
         {
            SerFrameNumber = 0;
         }
         else
         {
            SerFrameNumber++;
         }
         uint nrBytes = (uint)blockframe.Length;

         if (_usbInterface.writeWinUsbPipe(0x01, blockframe, ref nrBytes) != WinUSBInterface.UsbInterfaceError.ok)
         {
            _lastError = SPSLinkInterfaceError.writeError;
            return SPSLinkInterfaceError.writeError;
         }
         _lastError = SPSLinkInterfaceError.ok;
         return SPSLinkInterfaceError.ok;
      }

      #region command handling
      public SPSLinkCmdState CmdState
      {
         get { return _cmdState; }
         set {
            _cmdState = SPSLinkCmdState.ok; //onlys reset state to ok
         }
      }
      public Stopwatch CmdStopWatch { get { return _cmdStopWatch;} }
      public byte[] LastCMDData
      {
         get { return _lastCMDData; }
         set { _lastCMDData = value; }
      }
      public double DefaultSendTimeout
      {
         get { return _defaultSendTimeout; }
         set { _defaultSendTimeout = value; }
      }

      /// <summary>
      /// Sends Command as 4 bytes in machine byte order followed by data. Data is capped at 486
      /// bytes so the payload stays within writeBlock's 490-byte limit. Only one command may be
      /// pending; a new one is sent only in state ok, and it starts the stopwatch that ack handling
      /// compares with DefaultSendTimeout.
      /// </summary>
      public SPSLinkInterfaceError sendCommand(UInt32 Command, byte[] data)
      {
         _lastError = SPSLinkInterfaceError.ok;
         if (!_deviceOk)
         {
            _lastError = SPSLinkInterfaceError.DeviceNotacessible;
            return SPSLinkInterfaceError.DeviceNotacessible;
         }

         int datalength = 0;
         if (data == null)
         {
            datalength = 0;
         }
         else
         {
            datalength = data.Length;
            if (data.Length > (512 - 22 - 4))
            {
               _lastError = SPSLinkInterfaceError.DataBlockToLong;
               return SPSLinkInterfaceError.DataBlockToLong;
            }
         }
         // While an ack is awaited, calls return cmdPending until DefaultSendTimeout (500 ms by
         // default) has passed. After that the state becomes fail and prevCmdFailed is returned.
         // The next call returns prevCmdFailed once more and resets to ok, so the third call sends
         // again.
         if (_cmdState == SPSLinkCmdState.pending)
         {
            if (_cmdStopWatch.ElapsedMilliseconds > _defaultSendTimeout)
            {
               _cmdState = SPSLinkCmdState.fail;
               _lastError = SPSLinkInterfaceError.prevCmdFailed;
               return SPSLinkInterfaceError.prevCmdFailed;
            }
            else
            {
               _lastError = SPSLinkInterfaceError.cmdPending;
               return SPSLinkInterfaceError.cmdPending; //need to wait longer for response
            }
         }
         if (_cmdState == SPSLinkCmdState.fail)
         {
            _lastError = SPSLinkInterfaceError.prevCmdFailed;
            SPSLinkInterfaceError err = _lastError ;
            _cmdState = SPSLinkCmdState.ok; //reset cmd state
            return err;
         }
         if (_cmdState == SPSLinkCmdState.ok)
         {
            byte[] cmtBuffer = new byte[datalength + 4];
            Buffer.BlockCopy(BitConverter.GetBytes(Command), 0, cmtBuffer, 0, 4);
            if (datalength > 0)
            {
               Buffer.BlockCopy(data, 0, cmtBuffer, 4, datalength);
            }
            lastCommand = Command;

            _cmdStopWatch.Reset();
            _cmdStopWatch.Start();
            _cmdState = SPSLinkCmdState.pending;
            // The state is already pending when writeBlock runs, and its result becomes the return
            // value.
            _lastError = writeBlock(cmtBuffer, SPSLinkFrameTypes.command);

            return _lastError;
         }
         return SPSLinkInterfaceError.ok;
      }
      #endregion

      #region callback handling
      public OperateCallBack ProtokollCB
      {
         get { return _protokollCB; }
         set { _protokollCB = value; }
      }
      public OperateCallBack CommandCB
      {
         get { return _commandCB; }
         set { _commandCB = value; }
      }
      public OperateCallBack CommandAckCB
      {
         get { return _commandAckCB; }
         set { _commandAckCB = value; }
      }
      public OperateCallBack EmptyBlockCB
      {
         get { return _emptyBlockCB; }
         set { _emptyBlockCB = value; }
      }
      public OperateCallBack DataCB
      {
         get { return _dataCB; }
         set { _dataCB = value; }
      }
      public OperateCallBack SampleCB
      {
         get { return _sampleCB; }
         set { _sampleCB = value; }
      }
      public OperateCallBack UnknownCB
      {
         get { return _unknownCB; }
         set { _unknownCB = value; }
      }
      #endregion

      #region block processing
      /// <summary>
      /// Serializes operateBlock and operateBlockLocal and their command-state updates. It is
      /// separate from readBlocklock, so parsing and dispatch do not block each other.
      /// </summary>
      object operateBlockLock = new object();

      /// <summary>
      /// Checks that the block length is between 22 and 512 bytes, parses the header straight from
      /// the bytes without a CRC check, and passes the payload to the callback matching the
      /// header's DataType. Callbacks run synchronously on the caller's thread while
      /// operateBlockLock is held. Missing callbacks are skipped, and the result is ok whether or
      /// not any callback ran.
      /// </summary>
      public SPSLinkInterfaceError operateBlock(byte[] Block)
      {
         if (Block == null)
         {
            _lastError = SPSLinkInterfaceError.NullPtr;
            return SPSLinkInterfaceError.NullPtr;
         }
         if (Block.Length < 22)
         {
            _lastError = SPSLinkInterfaceError.noValidBlock;
            return SPSLinkInterfaceError.noValidBlock;
         }
         if (Block.Length > 512)
         {
            _lastError = SPSLinkInterfaceError.DataBlockToLong;
            return SPSLinkInterfaceError.DataBlockToLong;
         }

         lock (operateBlockLock)
         {
            SPSLinkBlockHeaderStruct blockheader = ArrayToBlockHeader(Block);
            byte[] blockdata = stripSPSLinkBlock(Block);
            switch (blockheader.DataType)
            {
               case (byte)SPSLinkFrameTypes.reserves:
                  break;
               case (byte)SPSLinkFrameTypes.Protokoll:
                  if (_protokollCB != null)
                  {
                     _protokollCB(this, blockdata);
                  }
                  break;
               case (byte)SPSLinkFrameTypes.command:
                  if (_commandCB != null)
                  {
                     _commandCB(this, blockdata);
                  }
                  break;
               // An ack that arrives while a command is pending stops the stopwatch, stores the
               // payload in _lastCMDData and sets ok, or fail if it came later than
               // DefaultSendTimeout. CommandAckCB runs whether or not a command was pending.
               case (byte)SPSLinkFrameTypes.commandAck:
                  if (_cmdState == SPSLinkCmdState.pending)
                  {
                     _cmdStopWatch.Stop();
                     _lastCMDData = blockdata;
                     if (_cmdStopWatch.ElapsedMilliseconds > _defaultSendTimeout)
                     {
                        _cmdState = SPSLinkCmdState.fail;
                     } else
                     {
                        _cmdState = SPSLinkCmdState.ok;
                     }
                  }
                  if (_commandAckCB != null)
                  {  // state handling is up to application issued command
                     _commandAckCB(this, blockdata);
                  }
                  break;
               case (byte)SPSLinkFrameTypes.emptyBlock:
                  if (_emptyBlockCB != null)
                  {
                     _emptyBlockCB(this, blockdata);
                  }
                  break;
               case (byte)SPSLinkFrameTypes.Data:
                  if (_dataCB != null)
                  {
                     _dataCB(this, blockdata);
                  }
                  break;
               case (byte)SPSLinkFrameTypes.SampleFrame:
                  if (_sampleCB != null)
                  {
                     _sampleCB(this, blockdata);
                  }
                  break;
               default:
                  if (_unknownCB != null)
                  {
                     _unknownCB(this, blockdata);
                  }
                  break;
            }
            _lastError = SPSLinkInterfaceError.ok;
            return SPSLinkInterfaceError.ok;
         }
      }


      /// <summary>
      /// Applies the same size checks and commandAck state update as operateBlock, but invokes no
      /// callbacks and does not store _lastCMDData. It hands the frame type and payload back
      /// instead. frameType is a raw cast, so it may hold values that are not named in the enum.
      /// </summary>
      public SPSLinkInterfaceError operateBlockLocal(byte[] Block,out SPSLinkFrameTypes frameType, out byte[] data)
      {
         frameType = SPSLinkFrameTypes.reserves;
         data = null;
         if (Block == null)
         {
            _lastError = SPSLinkInterfaceError.NullPtr;
            return SPSLinkInterfaceError.NullPtr;
         }
         if (Block.Length < 22)
         {
            _lastError = SPSLinkInterfaceError.noValidBlock;
            return SPSLinkInterfaceError.noValidBlock;
         }
         if (Block.Length > 512)
         {
            _lastError = SPSLinkInterfaceError.DataBlockToLong;
            return SPSLinkInterfaceError.DataBlockToLong;
         }

         lock (operateBlockLock)
         {
            SPSLinkBlockHeaderStruct blockheader = ArrayToBlockHeader(Block);
            data = stripSPSLinkBlock(Block);
            frameType = (SPSLinkFrameTypes)blockheader.DataType;
            switch (blockheader.DataType)
            {
               case (byte)SPSLinkFrameTypes.reserves:
                  break;
               case (byte)SPSLinkFrameTypes.Protokoll:
                  break;
               case (byte)SPSLinkFrameTypes.command:
                  break;
               case (byte)SPSLinkFrameTypes.commandAck:
                  if (_cmdState == SPSLinkCmdState.pending)
                  {
                     _cmdStopWatch.Stop();   //cmd timer stop
                     if (_cmdStopWatch.ElapsedMilliseconds > _defaultSendTimeout)
                     {
                        _cmdState = SPSLinkCmdState.fail;
                     }
                     else
                     {
                        _cmdState = SPSLinkCmdState.ok;
                     }
                  }
                  break;
               case (byte)SPSLinkFrameTypes.emptyBlock:
                  break;
               case (byte)SPSLinkFrameTypes.Data:
                  break;
               case (byte)SPSLinkFrameTypes.SampleFrame:
                  break;
            }
            _lastError = SPSLinkInterfaceError.ok;
            return SPSLinkInterfaceError.ok;
         }
      }

      /// <summary>
      /// Reads and dispatches blocks while inBuffer holds more than level bytes, stopping at the
      /// first error such as readTimeout or CRCError. It works only while a reader is active. If a
      /// partial block is left and level is below its size, readBlock waits for the rest and may
      /// end the loop with readTimeout.
      /// </summary>
      public SPSLinkInterfaceError operateDevice(int level)
      {
         _lastError = SPSLinkInterfaceError.ok;
         if (level < 0)
         {
            _lastError = SPSLinkInterfaceError.invalidParameter;
            return SPSLinkInterfaceError.invalidParameter;
         }
         if (!_asyncRead)
         {
            _lastError = SPSLinkInterfaceError.asyncReadError;
            return SPSLinkInterfaceError.asyncReadError;
         }
         byte[] resBlock;
         int BufferLevel = inBuffer.Count;
         SPSLinkInterfaceError error = SPSLinkInterfaceError.ok;
         while ((BufferLevel > level)&&(error == SPSLinkInterfaceError.ok))
         {
            error = readBlock(out resBlock);
            if (error == SPSLinkInterfaceError.ok)
            {
               error = operateBlock(resBlock);
            }
            BufferLevel = inBuffer.Count;
         }
         _lastError = error;
         return error;
      }


      /// <summary>
      /// Returns null for a null block or one shorter than 22 bytes. Otherwise it returns the bytes
      /// between the 18-byte header and the last 4 bytes, based on Block.Length rather than the
      /// header's DataLength: a 32-byte block yields 10 bytes.
      /// </summary>
      public byte[] stripSPSLinkBlock(byte[] Block)
      {
         byte[] data = null;
         if (Block !=  null)
         {
            if (Block.Length >= (18+4))
            {
               int len = Block.Length - 22;
               data = new byte[len];
               Buffer.BlockCopy(Block, 18, data, 0, len);
            }
         }
         return data;
      }
      public SPSLinkBlockHeaderStruct ArrayToBlockHeader(byte[] Data)
      {
         // Pins the array and marshals its first 18 bytes into the header struct, so Data must
         // hold at least 18 bytes. The callers pass either the 512-byte tmpheader or a block of at
         // least 22 bytes.
         GCHandle pinnedPacket = GCHandle.Alloc(Data, GCHandleType.Pinned);
         SPSLinkBlockHeaderStruct item =
            (SPSLinkBlockHeaderStruct)Marshal.PtrToStructure(pinnedPacket.AddrOfPinnedObject(), typeof(SPSLinkBlockHeaderStruct));
         pinnedPacket.Free();
         return item;
      }
      public byte[] BlockHeaderToArray(SPSLinkBlockHeaderStruct Header)
      {
         // Serializes the header through a temporary unmanaged buffer into a new 18-byte array
         // laid out as SPSLinkBlockHeaderStruct declares.
         int structsize = Marshal.SizeOf(Header);
         byte[] data = new byte[structsize];
         System.IntPtr ptr = Marshal.AllocHGlobal(structsize);
         Marshal.StructureToPtr(Header, ptr, true);
         Marshal.Copy(ptr, data, 0, structsize);
         Marshal.FreeHGlobal(ptr);
         return data;
      }
      #endregion
   }
}
