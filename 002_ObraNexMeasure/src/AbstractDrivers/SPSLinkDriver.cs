/*
 * Reads sample frames and command acknowledgements from one or more SPSLink devices and spreads
 * the float samples onto force output streams at 1000 Hz, keeping several devices in step. init
 * numbers the devices that report ok, waits briefly for their input buffers to fill, then clears
 * them and sends each a reset command. A device's samples are only used after its reset
 * acknowledgement sets resetDone. Each doWork pass drains a bounded number of blocks per device,
 * routing sample frames to operateSamples and acknowledgements to operateCommandAck. With more
 * than one device it then runs operateSync, which requests sample counters and sends step
 * corrections to devices drifting from the first. DeviceInfo carries the per-device state these
 * methods share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObraNex.SPSLink;

namespace ObraNex.Measure.AbstractDrivers
{
    public class SPSLinkDriver : AbstractMeasureAlgorithm
    {
        /// <summary>
        /// MLD always creates four outputs. MAT creates four for a single device and eight for two
        /// or more.
        /// </summary>
        public enum SPSLinkConfiguration { MLD, MAT };
        const double SPSLinkFrequenz = 1000.0;
        /// <summary>
        /// DateTime.Ticks per second (100 ns units). Used to hold each kind of warning to one per
        /// second per device.
        /// </summary>
        const long oneSecondTicks=10000000;
        /// <summary>
        /// Driver für SPSLink Devices. Verteilt die Daten je nach Konfiguration auf die Outputs.
        /// </summary>
        List<SPSLinkInterface> _devList = null;
        /// <summary>
        /// Assignments made once the state has reached Running are ignored without an error.
        /// </summary>
        public List<SPSLinkInterface> DevList
        {
            get
            {
                return _devList;
            }
            set
            {
                if (State < AbstractMeasureAlgorithmStateEnum.Running)
                    _devList = value;
            }
        }

        List<DeviceInfo> _devInfoList = new List<DeviceInfo>();
        /// <summary>
        /// init replaces this list with the devices that reported ok. operateSamples and
        /// operateSync index it, so its order decides which device is the sync reference.
        /// </summary>
        public List<DeviceInfo> DevInfoList
        {
            get
            {
                return _devInfoList;
            }
            
        }
        private SPSLinkConfiguration _outputConfig = SPSLinkConfiguration.MAT;
        public SPSLinkConfiguration OutputConfig
        {
            get
            {
                return _outputConfig;
            }
            set
            {
                if (State < AbstractMeasureAlgorithmStateEnum.Running)
                    _outputConfig = value;
            }
        }

        public SPSLinkDriver()
            : base()
        {
            Name = "SPSLinkDriver";
            State = AbstractMeasureAlgorithmStateEnum.Created;
        }

        /// <summary>
        /// Moves from Created to Configured only with at least one device and more than three
        /// outputs, which is what CreateOutput produces.
        /// </summary>
        protected override void updateState()
        {
            base.updateState();
            if (State == AbstractMeasureAlgorithmStateEnum.Created)
            {
                if (_devList != null && _devList.Count > 0 && OutputDataStreamList != null && OutputDataStreamList.Count > 3)
                    State = AbstractMeasureAlgorithmStateEnum.Configured;
            }
            
        }

        /// <summary>
        /// First device sample number that is forwarded to the outputs. Samples numbered below it
        /// are dropped.
        /// </summary>
        const long startSamples = 400;

        /// <summary>
        /// Appends channels new force streams at 1000 Hz to the existing list. Callers clear the
        /// list first.
        /// </summary>
        private void setOutputDataStreamList(int channels, long Length)
        {

            for (int c = 0; c < channels; c++)
            {
                DataStreams.DataStream o = new DataStreams.DataStream(Length);
                o.Frequenz = (double)SPSLinkFrequenz;
                o.Messgroesse = ObraNex.DataStreams.DataStream.Messgroessen.Kraft;
                _outputDataStreamList.Add(o);
            }
        }

        /// <summary>
        /// The output list is emptied or created each time. Without devices it stays empty and the
        /// state is left unchanged. Example: MAT with two devices gives eight outputs, with one
        /// device four.
        /// </summary>
        public override void CreateOutput(long Length)
        {
            if (_outputDataStreamList == null)
                _outputDataStreamList = new List<DataStreams.DataStream>();
            else
                _outputDataStreamList.Clear();

            if (_devList != null && _devList.Count > 0)
            {
                if (_outputConfig == SPSLinkConfiguration.MLD)
                {
                    setOutputDataStreamList(4, Length);
                }
                if (_outputConfig == SPSLinkConfiguration.MAT)
                {
                    if (_devList.Count < 2)
                        setOutputDataStreamList(4, Length);
                    else
                        setOutputDataStreamList(8, Length);
                }

                State = AbstractMeasureAlgorithmStateEnum.Configured;
            }
        }

        /// <summary>
        /// Devices are only prepared when the state is Running after base.init. Otherwise the info
        /// list becomes empty and doWork returns at once.
        /// </summary>
        protected override void init()
        {

            List<DeviceInfo> dInfoList = new List<DeviceInfo>();
            DeviceInfo di = null;
            base.init();
            if (State == AbstractMeasureAlgorithmStateEnum.Running)
            {
                if (_devList != null && _devList.Count > 0)
                {
                    
                    int c = 0;
                    foreach (SPSLinkInterface dev in _devList)
                    {
                        if (dev.DeviceOk)
                        {
                            // Ids count only ok devices in list order. The first ok device gets 0
                            // and becomes the sync reference, and the second gets 1, which the MAT
                            // layout maps to outputs 4-7.
                            dev.Id = c;
                            c++;
                            di = new DeviceInfo();
                            di.DevInterface = dev;
                            di.LastSampleTransfered = 0;
                            dInfoList.Add(di);
                        }
                    }

                    if (_devList.Count < 1)
                        throw new Exceptions.DriverBaseException("SPSLinkDriver: init -> kein lauffähiges Device", null);

                    //warten bis Buffer sich stabilisiert hat.
                    int inBuffersize = 0;
                    // Polls at most 15 times with 20 ms pauses, about 300 ms, until the lowest
                    // buffer level among the devices reaches 32000. It continues either way. With
                    // no ok devices the minimum stays Int32.MaxValue and the loop ends at once.
                    int minbuffer1 = 32000;
                    c = 0;
                    while (inBuffersize < minbuffer1 && c < 15)
                    {
                        inBuffersize = Int32.MaxValue;
                        foreach(DeviceInfo d in dInfoList)
                        {
                            if (d.DevInterface.getInputBufferLevel() < inBuffersize)
                                inBuffersize = d.DevInterface.getInputBufferLevel();
                        }
                        c++;
                        System.Threading.Thread.Sleep(20);
                    }
                    

                    UInt32 cmdType = 2001;// Reset
                    byte[] data = new byte[8];
                    data = BitConverter.GetBytes((Int64)0);
                    // Each device is set to wait for startSamples again, has its input buffer
                    // cleared, and is sent command 2001 with an 8-byte zero parameter. Any failed
                    // send aborts init with an exception.
                    foreach (DeviceInfo d in dInfoList)
                    {
                        d.doCopyToDS = false;
                        d.DevInterface.ClearInputBuffer();
                        if (d.DevInterface.sendCommand(cmdType, data) != SPSLinkInterface.SPSLinkInterfaceError.ok)
                        {
                            throw new Exceptions.DriverBaseException("SPSLinkDriver: init -> kann Start nicht senden", null);
                        }
                    }
                }
            }
            // Assigned only after every device has been prepared, so doWork sees either the old
            // list or the complete new one.
            _devInfoList = dInfoList;
            lastUpdateEvent = 0;
        }



        /// <summary>
        /// Length of one sync cycle in operateSync calls. It is also passed as the code of the
        /// missing-data warning.
        /// </summary>
        const int MaxsyncTimer = 100;
        SyncInfo syncInfoData = new SyncInfo();
        /// <summary>
        /// Held while samples are written into the output streams in operateSamples.
        /// </summary>
        object operateLock = new object();
        
        /// <summary>
        /// Decodes one sample frame into interleaved floats, with kanaele values per sample, and
        /// returns whether decoding worked. It checks for gaps in the sample numbers, reads the
        /// device's health channels and raises warnings, then copies up to four channels to the
        /// device's outputs once startSamples has been reached.
        /// </summary>
        bool operateSamples(DeviceInfo src, byte[] data)
        {
            bool hasSamples = false;
            float[] Messwerte = null;
            UInt32 kanaele = 0;
            UInt32 Samples= 0;
            long[] sampleNumbers = null;
            long missingSamples;
            Int64 lastSample=0;
            
            hasSamples=SPSLinkBlockUtilities.extractFloatSamples(data, out Messwerte, out kanaele, out Samples, out sampleNumbers);
            if (hasSamples)
            {
                int tempofs=0;
                if (_devInfoList.Count > 1)
                    tempofs = 1;
                //suche Sensoren i.A.
                UInt32 maxCh = 4;
                // At most four channels per device reach the outputs. Any others are only read for
                // the health values below.
                if (kanaele < maxCh) maxCh = kanaele;

                lastSample = sampleNumbers.Last();
                // Example: with 1000 last transferred and a block of 10 samples ending at 1010,
                // none are missing; ending at 1015, five are. Gaps are reported only after copying
                // has started.
                missingSamples = lastSample - (src.LastSampleTransfered + Samples);
                src.LastSampleTransfered = lastSample;
                if (missingSamples > 0 && src.doCopyToDS)
                    {
                    string s = string.Format("Messwerte: {0}; Kanaele: {1}, Samples: {2}\nSamplenumbers: ", Messwerte.Length, kanaele, Samples);
                    foreach (Int64 n in sampleNumbers)
                    {
                        s += string.Format("{0}, ", n);
                    }

                    s += "StreamPositions: ";
                    foreach (DataStreams.DataStream d in OutputDataStreamList)
                    {
                        s += string.Format("{0}, ", d.Last);
                    }
                    s += string.Format(" Bufferlevel: {0} \n", src.DevInterface.getInputBufferLevel());
                    onErrorEvent(new ErrorEventArgs(ErrorEventArgs.EventErrorType.warning, MaxsyncTimer, string.Format("Fehlende Daten bei {0}: Lücke {1} Samples; {2}", src.DevInterface.DeviceName, missingSamples, s), src.DevInterface));
                    }
                
                // hole Klimadaten
                if (kanaele>=12)
                {
                    src.USBVoltage = Messwerte[8];
                    src.MainVoltage = Messwerte[9];
                    src.ExtVoltage = Messwerte[10];
                    src.Temperature = Messwerte[11];
                    // Zeitspanne prüfen.
                    if((DateTime.Now.Ticks - src.lastVoltageEvent)> oneSecondTicks)
                    {
                        if (src.USBVoltage < src.minUSBVoltage)
                        {
                            src.lastVoltageEvent = DateTime.Now.Ticks;
                            onErrorEvent(new ErrorEventArgs(ErrorEventArgs.EventErrorType.warning, 200, string.Format("SPSLinkDevice {0}: USB Spannung zu niedrig. Spannung: {1}V", src.DevInterface.DeviceName,src.USBVoltage), src.DevInterface));
                        }
                        if (src.MainVoltage < src.minMainVoltage)
                        {
                            src.lastVoltageEvent = DateTime.Now.Ticks;
                            onErrorEvent(new ErrorEventArgs(ErrorEventArgs.EventErrorType.warning, 201, string.Format("SPSLinkDevice {0}: Interne Spannung zu niedrig. Spannung: {1}V", src.DevInterface.DeviceName, src.MainVoltage), src.DevInterface));
                        }
                        if (src.Temperature > src.maxTemperature)
                        {
                            src.lastVoltageEvent = DateTime.Now.Ticks;
                            onErrorEvent(new ErrorEventArgs(ErrorEventArgs.EventErrorType.warning, 202, string.Format("SPSLinkDevice {0}: Temperatur zu hoch. Temperatur: {1}°C", src.DevInterface.DeviceName, src.Temperature), src.DevInterface));
                        }

                    }
                }

                if (src.doCopyToDS)
                {
                    // Starts at Double.MinValue so any sample raises it. It ends as the largest
                    // copied value of this block and is compared with Fmax for the force warning,
                    // at most once per second per device.
                    double maxF = Double.MinValue;
                    double[] samples = new double[Samples];
                    
                    // A single device always fills outputs 0-3, whatever the layout.
                    if (_devInfoList.Count <= 1)
                    {
                        tempofs = 0;
                        lock (operateLock)
                        {
                            for (int ch = 0; ch < maxCh; ch++)
                            {
                                for (UInt32 s = 0; s < Samples; s++)
                                {
                                    // Samples are interleaved: channel ch of sample s sits at
                                    // kanaele * s + ch. Example: with 12 channels, s = 2 and ch =
                                    // 1 give index 25.
                                    samples[s] = Messwerte[kanaele * s + ch];
                                    if (samples[s] > maxF)
                                        maxF = samples[s];
                                }
                                OutputDataStreamList[ch + tempofs].insertDataBlock(samples);
                            }
                        }
                    }
                    else
                    {
                        // With several devices only the MAT layout has a case here, so samples are
                        // written only in MAT.
                        switch (_outputConfig)
                        {
                            case SPSLinkConfiguration.MAT:
                                {
                                    // The device with Id 1 fills outputs 4-7. Every other device
                                    // fills 0-3.
                                    if (src.DevInterface.Id == 1)
                                    {
                                        tempofs = 4;
                                    }
                                    else
                                    {
                                        tempofs = 0;
                                    }
                                    lock (operateLock)
                                    {
                                        for (int ch = 0; ch < maxCh; ch++)
                                        {
                                            for (UInt32 s = 0; s < Samples; s++)
                                            {
                                                samples[s] = Messwerte[kanaele * s + ch];
                                                if (samples[s] > maxF)
                                                    maxF = samples[s];
                                            }
                                            OutputDataStreamList[ch + tempofs].insertDataBlock(samples);
                                        }
                                    }
                                }
                                break;
                        }
                    }
                    //Warnevent
                    if (((DateTime.Now.Ticks - src.lastForceEvent) > oneSecondTicks) && maxF > src.Fmax)
                    {
                        src.lastForceEvent = DateTime.Now.Ticks;
                        onErrorEvent(new ErrorEventArgs(ErrorEventArgs.EventErrorType.warning, 203, string.Format("SPSLinkDevice {0}: Sensor Kraft zu hoch! Kraft: {1}N", src.DevInterface.DeviceName, maxF), src.DevInterface));
                    }
                    // Updateevent
                    if (SendUpdateEvents)
                    {
                        // As in the converter, update events follow the slowest output and fire
                        // only after UpdatePeriode more samples.
                        long minLast = DataStreams.DataStreamTools.GetMinLast(OutputDataStreamList);
                        if (minLast > lastUpdateEvent + UpdatePeriode)
                        {
                            lastUpdateEvent = minLast;
                            onUpdateEvent(new UpdateEventArgs(UpdateEventArgs.UpdateEventType.TimeEvent, 0, minLast));
                        }
                    }
                }
                else
                {
                    // suche startsample
                    for (int n = 0; n < sampleNumbers.Length && !src.doCopyToDS; n++)
                    {
                        // Copying starts at the first sample number at or above startSamples, and
                        // the loop condition stops the search there. Example: a hit at n = 3 in a
                        // block of 10 inserts 7 values per channel. These values come from a newly
                        // created array, so they are zeros, not the measured samples.
                        if (sampleNumbers[n] >= startSamples)
                        {
                            src.doCopyToDS = true;
                            double[] samples2;
                            samples2 = new double[Samples - n];
                            if (src.DevInterface.Id == 1 && _outputConfig == SPSLinkConfiguration.MAT)
                                tempofs = 4;
                            else
                                tempofs = 0;

                            for (int ch = 0; ch < maxCh; ch++)
                                OutputDataStreamList[ch + tempofs].insertDataBlock(samples2);
                        }
                    }

                }
            }
            return hasSamples;
        }

        /// <summary>
        /// Handles acknowledgements. 2001 marks the reset done, which lets doWork pass sample
        /// frames on. 3003 carries the device's 64-bit sample counter in the first eight parameter
        /// bytes and flags it for operateSync. Codes above 4000 and all others are ignored.
        /// </summary>
        void operateCommandAck(DeviceInfo src, byte[] data)
        {
            byte[] Parameter = null;
            UInt32 command = 0;
            if (SPSLinkBlockUtilities.extractCommand(data, out command, out Parameter))
            {
                if (command > 4000)
                    return;

                switch (command)
                {
                    case 1001:
                    case 1002:
                    case 1003:
                    case 1004:
                    case 1005:
                    case 2002:
                    case 2003:
                    case 2004:
                    case 2005:
                    case 2006:
                    case 2007:
                    case 3001:
                    case 3002:
                    case 3004:
                        {
                            return;
                        }
                        
                    case 2001:    //Reset
                        src.resetDone = true;
                        return;
                    case 3003:    //Counter
                        if (Parameter != null && Parameter.Length > 7)
                        {
                            src.ControllerSampleCounter = BitConverter.ToInt64(Parameter, 0);
                            src.newCounterReceived = true;
                        }
                        return;
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Called once per doWork pass when there are several devices. At tick 5 of each cycle it
        /// asks every device for its sample counter. At tick 80 it checks whether all devices
        /// answered, compares their counters with the first device's, and sends each other device a
        /// 2003 correction.
        /// </summary>
        void operateSync()
        {
            UInt32 commandType = 0;


            syncInfoData.syncTimer++;

            // The timer runs 0 to 100 and wraps on the next increment, so one cycle spans 101
            // calls.
            if (syncInfoData.syncTimer > MaxsyncTimer)
                syncInfoData.syncTimer = 0;

            if (syncInfoData.syncTimer == 5)
            {
                // request sync data
                commandType = 3003;
                foreach (DeviceInfo d in _devInfoList)
                {
                    // Flags are cleared before each request, so tick 80 counts only answers to
                    // this cycle's request.
                    d.newCounterReceived = false;
                    if (d.DevInterface.sendCommand(commandType, null) != SPSLinkInterface.SPSLinkInterfaceError.ok)
                    {
                        // An error is raised after more than five consecutive send failures, and
                        // again on every further failure. A successful send resets the count.
                        d.sendErrorCounter++;
                        if (d.sendErrorCounter > 5)
                        {
                            onErrorEvent(new ErrorEventArgs(ErrorEventArgs.EventErrorType.error, 1, string.Format("Device {0} zu viele Sendefehler bei Sync", d.DevInterface.DeviceName), d));
                        }
                    }
                    else
                        d.sendErrorCounter = 0;
                }
            }
            else if (syncInfoData.syncTimer == ((int)MaxsyncTimer*0.8))
            {
                bool hasData = true;
                Int64 MinSampleCounter = 0;
                Int64 MaxSampleCounter = 0;
                Int64 Ref = 0;
                commandType = 2003;
                byte[] Parameter=null;
                // wait for all paket -> sync
                foreach (DeviceInfo d in _devInfoList)
                {
                    if (!d.newCounterReceived)
                        hasData = false;
                }

                // start correction
                if (hasData)
                {
                    // Device 0 only serves as the reference and is never sent a correction.
                    Ref = _devInfoList[0].ControllerSampleCounter;

                    for (int c = 1; c < _devInfoList.Count; c++)
                    {
                        Parameter = BitConverter.GetBytes((Int32)0);
                        // Drift is the counter difference to the reference. Example: with a
                        // reference of 10000, 10025 gives 25 > 20 and sends -10; 10003 sends -2;
                        // 9990 sends 2; differences from -1 to 1 send nothing.
                        MinSampleCounter = _devInfoList[c].ControllerSampleCounter - Ref;
                        if (MinSampleCounter > 1)
                        {
                            if (MinSampleCounter > 20)
                                Parameter = BitConverter.GetBytes((Int32)(-10));
                            else
                                Parameter = BitConverter.GetBytes((Int32)(-2));
                        }
                        if (MinSampleCounter < -1)
                        {
                            if (MinSampleCounter < -20)
                                Parameter = BitConverter.GetBytes((Int32)10);
                            else
                                Parameter = BitConverter.GetBytes((Int32)2);
                        }

                        if (Math.Abs(MinSampleCounter) > 1)
                        {
                            if (_devInfoList[c].DevInterface.sendCommand(commandType, Parameter) != SPSLinkInterface.SPSLinkInterfaceError.ok)
                            {
                                _devInfoList[c].sendErrorCounter++;
                                if (_devInfoList[c].sendErrorCounter > 5)
                                {
                                    onErrorEvent(new ErrorEventArgs(ErrorEventArgs.EventErrorType.error, 2, string.Format("Device {0} zu viele Sendefehler bei sync", _devInfoList[c].DevInterface.DeviceName), (object)_devInfoList[c]));
                                }
                            }
                            else
                                _devInfoList[c].sendErrorCounter = 0;
                        }
                    }
                }
                else
                {
                    // Incomplete answers skip the correction for this cycle; they are counted and reported as a retry.
                    syncInfoData.missingCounterReceived++;
                    onUpdateEvent(new UpdateEventArgs(UpdateEventArgs.UpdateEventType.PortSyncFailedButRetry, 0, syncInfoData.syncTimer, syncInfoData.missingCounterReceived));
                }
            }
        }
        /// <summary>
        /// Each pass checks every device's reader thread, then reads and dispatches blocks. The
        /// sync step follows after all devices are read.
        /// </summary>
        protected override void doWork()
        {
            /// Betreibt SPSLink Device
            /// 1. Blöcke anhand der Header je einem Buffer zuordnen
            /// 2. SampleData auf der richtigen Weise in die jeweiligen Outcanäle umwandeln. 
            /// 3. jeweilige Updateevents giessen.
            SPSLinkInterface.SPSLinkInterfaceError err;
            byte[] block=null;
            byte[] subBlock=null;
            
            if (_devInfoList == null)
                return;
            if (_devInfoList.Count < 1)
                return;

            SPSLinkInterface.SPSLinkFrameTypes Type = default(SPSLinkInterface.SPSLinkFrameTypes);

            foreach (DeviceInfo d in _devInfoList)
            {
                // A stopped reader sets the error state and _exitOperateThread. The device's
                // buffered blocks are still read in this pass.
                if (!d.DevInterface.AsyncRead)
                {
                    // read Thread got a problem;
                    onErrorEvent(new ErrorEventArgs(ErrorEventArgs.EventErrorType.error, 3, string.Format("SPSLink asyncRead stopped für {0} Fehler: {1}", d.DevInterface.DeviceName, d.DevInterface.LastAsyncError),d));
                    State = AbstractMeasureAlgorithmStateEnum.error;
                    _exitOperateThread = 1;
                }
                int reads = 0;
                // Reads only while the buffer level is above 320 and at most 50 blocks per device
                // per pass, which bounds the time spent on one device.
                while (d.DevInterface.getInputBufferLevel() > 320 && reads < 50)
                {
                    err = d.DevInterface.readBlock(out block);
                    reads++;
                    if (err == SPSLinkInterface.SPSLinkInterfaceError.ok)
                    {
                        d.readErroCounter = 0;
                        err = d.DevInterface.operateBlockLocal(block, out Type, out subBlock);
                        // Error Handling
                        if (err == SPSLinkInterface.SPSLinkInterfaceError.ok)
                        {
                            if (Type == SPSLinkInterface.SPSLinkFrameTypes.SampleFrame) // Sampled Data
                            {
                                // Sample frames that arrive before the reset acknowledgement are
                                // read and dropped.
                                if (d.resetDone)
                                {
                                    if (!operateSamples(d, subBlock))
                                    {
                                        // fehler bei operate
                                        onErrorEvent(new ErrorEventArgs(ErrorEventArgs.EventErrorType.warning, 502, string.Format("Device {0}: SampleBlock konnte nicht verarbeitet werden", d.DevInterface.DeviceName), (object)d));
                                    }
                                }
                            }
                            else if (Type == SPSLinkInterface.SPSLinkFrameTypes.commandAck) // Command Ack
                            {
                                // auswerten falls nötig
                                operateCommandAck(d, subBlock);
                                
                            }
                        }
                        else
                        {
                            onErrorEvent(new ErrorEventArgs(ErrorEventArgs.EventErrorType.warning, 501, string.Format("Device {0}: Ungültiger Block gelesen; Fehler: {1}", d.DevInterface.DeviceName, err), (object)d));
                        }
                    }
                    else
                    {
                        //Falscher Block
                        onErrorEvent(new ErrorEventArgs(ErrorEventArgs.EventErrorType.warning, 4, string.Format("Device {0} Fehler beim lesen eines Blocks; Fehler: {1}", d.DevInterface.DeviceName, err), (object)d));
                        // Counts consecutive read failures. More than 20 raise an error event on
                        // each further failure, and a good read resets the count.
                        d.readErroCounter++;
                        if (d.readErroCounter > 20)
                        {
                            onErrorEvent(new ErrorEventArgs(ErrorEventArgs.EventErrorType.error, 4, string.Format("Device {0} zu viele Lesefehler. Fehler:{1}", d.DevInterface.DeviceName, err), (object)d));
                        }
                    }
                }
            }
            // Sync needs a reference and at least one other device, so it only runs with several.
            if (_devInfoList.Count > 1)
            {
                operateSync();
            }

        }
    }

    /// <summary>
    /// Per-device state shared by init, doWork, operateSamples, operateCommandAck and operateSync:
    /// the interface, sample and counter bookkeeping, error counters, health values and warning
    /// limits.
    /// </summary>
    public class DeviceInfo
    {
        public SPSLinkInterface DevInterface;
        public Int64 LastSampleTransfered;
        public Int64 ControllerSampleCounter;
        public int sendErrorCounter;
        public int readErroCounter;
        public bool newCounterReceived;
        public bool doCopyToDS;

        // ADC Block Info
        public double USBVoltage;
        public double MainVoltage;
        public double ExtVoltage;
        public double Temperature;

        // Sensor Fehler
        public double Fmax = 5500;

        // Spannungs Fehlerparameter
        public double minUSBVoltage = 4.0;
        public double minMainVoltage = 4.5;
        public double maxTemperature= 55.0;

        // ErrorEvent Zeitstempel
        public long lastVoltageEvent;
        public long lastForceEvent;


        // Messinterface Reset Flag
        public bool resetDone;
        /// <summary>
        /// Both event stamps start at construction time, so the first voltage or force warning can
        /// fire only a second after the DeviceInfo is created.
        /// </summary>
        public DeviceInfo():base()
        { lastVoltageEvent = DateTime.Now.Ticks;
            lastForceEvent = DateTime.Now.Ticks;
        }
    }

    /// <summary>
    /// State for operateSync: the position in the sync cycle and how many comparison ticks found an
    /// answer missing.
    /// </summary>
    public class SyncInfo
    {
        // Sync Timer
        public int syncTimer;
        // Auswerteinfo
        public int missingCounterReceived;
    }

}
