/*
 * Runs an SPSLink measurement. It opens up to two devices, wires them into a chain of algorithms,
 * starts that chain, and later stops everything and resets. Callers go through
 * getAndOpenSPSLinkDevices, then buildMeasureChain, then startMeasureChain. Each step checks or
 * sets _currentMeasureProviderState, which moves through none, devsOpen, running or error. Samples
 * flow from SPSLinkDriver through BasicSignalConditioner into SumAlgorithm and COPAlgorithm, and
 * the summed stream feeds the Gewichtmess, JumpScanAlgorithm and MaximalkraftAlgorithm endpoints.
 * closeMeasureProvider stops every listed algorithm, closes the devices and calls initProvider to
 * return to none.
 */
using System;
using System.Collections.Generic;
using ObraNex.SPSLink;
using ObraNex.Measure.AbstractDrivers;
using ObraNex.Measure.AbstractConverter;
using ObraNex.Measure.AbstractEndPoints;

namespace ObraNex.Measure
{
    public class SPSLinkMeasureProvider
    {
        /// <summary>
        /// Result codes of getAndOpenSPSLinkDevices; cantOpenAllDevices comes from inventory code
        /// -4, and every other negative code maps to cantOpenDevices.
        /// </summary>
        public enum MeasureProviderError
        { 
            ok = 0,
            noDevices = 1,
            cantOpenDevices = 2,
            cantOpenAllDevices = 3,
            allreadyRunning = 4,
        }
        /// <summary>
        /// devsOpen is set once devices are open, running once the first three chain stages report
        /// Running, and error when starting throws.
        /// </summary>
        public enum MeasureProviderState
        {
            none= 0,
            devsOpen = 1,
            running =2,
            error = 3,
        }
        /// <summary>
        /// Overall size and layout of the platform area, computed from the plate geometries by
        /// updateSystemGeometry.
        /// </summary>
        public class PlatformsGeometry
        {
            public double XSize;
            public double YSize;
            public PlatformConfigEnum config;

            public PlatformsGeometry()
            { 
            }
        }
        public enum PlatformConfigEnum
        { 
            Mobile = 0,
            Lab = 1,
            single_left = 2,
            single_right = 3,
        }


        private MeasureProviderState _currentMeasureProviderState;

        private SPSLinkInventory _devInventory;
        /// <summary>
        /// Holds one or two devices; when there are two, the one reporting itself as left is placed
        /// first.
        /// </summary>
        private List<SPSLinkInventory.DeviceInfo> _usedDevs;
        /// <summary>
        /// Passed to every CreateOutput call in buildMeasureChain, so a change only takes effect if
        /// it is made before the chain is built.
        /// </summary>
        private long _defaultDataStreamLength = 20000;

        private int _nrPlattforms;
        private PlatformsGeometry _geometry;
       

        /// <summary>
        /// Filled in build order, which is also the order in which closeMeasureProvider stops the
        /// algorithms.
        /// </summary>
        private List<AbstractMeasureAlgorithm> _algorithmList;

        private SPSLinkDriver _spsLinkDevice;
        private BasicSignalConditioner _basicSignalConditionerAlgorithm;
        private SumAlgorithm _sumAlgorithm;
        private COPAlgorithm _centerOfPreasureAlgorithm;
        private Gewichtmess _gewichtMessAlgorithm;
        private JumpScanAlgorithm _jumpScanAlgorithm;
        /// <summary>
        /// Serialises opening, building and starting; updateSystemGeometry, testRunning and
        /// closeMeasureProvider run without this lock.
        /// </summary>
        private object initLock = new object();

        public SPSLinkMeasureProvider()
        {
            initProvider();
        }

        /// <summary>
        /// Resets state and device lists and clears most chain references; _geometry,
        /// _centerOfPreasureAlgorithm and MaximalkraftAlgorithm keep their values.
        /// </summary>
        private void initProvider()
        {
            _currentMeasureProviderState = MeasureProviderState.none;
            _devInventory = new SPSLinkInventory();
            _usedDevs = new List<SPSLinkInventory.DeviceInfo>();
            _defaultDataStreamLength = 20000;
            _nrPlattforms = 0;
            _spsLinkDevice = null;
            _basicSignalConditionerAlgorithm = null;
            _sumAlgorithm = null;
            _gewichtMessAlgorithm = null;
            _jumpScanAlgorithm = null;

            _algorithmList = new List<AbstractMeasureAlgorithm>();
        }

        public MeasureProviderState CurrentMeasureProviderState
        {
            get { return _currentMeasureProviderState; }
        }
        public List<SPSLinkInventory.DeviceInfo> UsedDevs
        {
            get { return _usedDevs; }
        }

        public long DefaultDataStreamLength
        {
            get { return _defaultDataStreamLength; }
            set { _defaultDataStreamLength = value; }
        }

        public int NrPlattforms
        {
            get { return _nrPlattforms; }
        }

        public PlatformsGeometry Geometry
        {
            get { return _geometry; }
            set { _geometry = value; }
        }

        public List<AbstractMeasureAlgorithm> AlgorithmList
        {
            get { return _algorithmList; }
        }

        public SPSLinkDriver SpsLinkDevice
        {
            get { return _spsLinkDevice; }
        }

        public BasicSignalConditioner BasicSignalConditionerAlgorithm
        {
            get { return _basicSignalConditionerAlgorithm; }
        }

        public SumAlgorithm SumAlgorithm
        {
            get { return _sumAlgorithm; }
        }

        public COPAlgorithm CenterOfPreasureAlgorithm
        {
            get { return _centerOfPreasureAlgorithm; }
        }


        public Gewichtmess GewichtMessAlgorithm
        {
            get { return _gewichtMessAlgorithm; }
        }

        public JumpScanAlgorithm JumpScanAlgorithm
        {
            get { return _jumpScanAlgorithm; }
        }

        public MaximalkraftAlgorithm MaximalkraftAlgorithm { get; private set; }


        /// <summary>
        /// Finds device paths, opens them through the inventory, picks at most two devices for
        /// _usedDevs and moves the state to devsOpen.
        /// </summary>
        public MeasureProviderError getAndOpenSPSLinkDevices()
        {
            lock (initLock)
            {
                if (_devInventory == null) _devInventory = new SPSLinkInventory();

                List<string> pathList = _devInventory.getPathList();
                if (pathList == null || pathList.Count < 1) return MeasureProviderError.noDevices;

                int res = _devInventory.openDevs(pathList);
                // On any negative open result, every device the inventory holds is closed before
                // an error is returned.
                if (res < 0 || _devInventory.DevInfoList == null)
                {
                    _devInventory.closeAllDevices();

                    if (res == -4) return MeasureProviderError.cantOpenAllDevices;
                    return MeasureProviderError.cantOpenDevices;
                }
                if (_devInventory.DevInfoList.Count < 1) return MeasureProviderError.noDevices;

                _usedDevs = new List<SPSLinkInventory.DeviceInfo>();
                // With two or more devices, the first two keep their order if the first reports a
                // nonzero IsLeft; otherwise they are swapped, so [right, left] becomes [left,
                // right].
                if (_devInventory.DevInfoList.Count > 1)
                {
                    if (_devInventory.DevInfoList[0].Info.IsLeft != 0)
                    {
                        _usedDevs.Add(_devInventory.DevInfoList[0]);
                        _usedDevs.Add(_devInventory.DevInfoList[1]);
                    }
                    else
                    {
                        _usedDevs.Add(_devInventory.DevInfoList[1]);
                        _usedDevs.Add(_devInventory.DevInfoList[0]);
                    }
                }
                else
                {
                    _usedDevs.Add(_devInventory.DevInfoList[0]);
                }
                if (_devInventory.DevInfoList.Count > 2)
                {
                    // Extra devices are closed from the end backwards, because closeDevice removes
                    // each entry and forward indices would shift.
                    for (int i = _devInventory.DevInfoList.Count - 1; i >= 2; i--)
                    {
                        _devInventory.closeDevice(_devInventory.DevInfoList[i]);
                    }
                }
                _currentMeasureProviderState = MeasureProviderState.devsOpen;
                return MeasureProviderError.ok;
            }
        }

        /// <summary>
        /// Builds the algorithm chain over _usedDevs; this works only in the devsOpen state and
        /// leaves the state unchanged, returning true on success.
        /// </summary>
        public bool buildMeasureChain()
        {
            lock (initLock)
            {
                if (_currentMeasureProviderState != MeasureProviderState.devsOpen) return false;

                _nrPlattforms = 0;
                if (_usedDevs == null || _usedDevs.Count < 1) return false;
                _nrPlattforms = _usedDevs.Count;

                // A fresh list is made on each build, so algorithms from an earlier chain are no
                // longer stopped by closeMeasureProvider.
                _algorithmList = new List<AbstractMeasureAlgorithm>();
                //SPSLinkDriver
                _spsLinkDevice = new SPSLinkDriver();
                List<SPSLinkInterface> lst = new List<SPSLinkInterface>();
                foreach (var item in _usedDevs)
                {
                    lst.Add(item.Device);
                }
                _spsLinkDevice.DevList = lst;
                _spsLinkDevice.OutputConfig = SPSLinkDriver.SPSLinkConfiguration.MAT;
                _spsLinkDevice.CreateOutput(_defaultDataStreamLength);
                _algorithmList.Add(_spsLinkDevice);

                //BasicSignalConditioner

                _basicSignalConditionerAlgorithm = new BasicSignalConditioner();
                _basicSignalConditionerAlgorithm.AddInputMeasureAlgorithm(_spsLinkDevice);
                _basicSignalConditionerAlgorithm.CreateOutput(_defaultDataStreamLength);
                _basicSignalConditionerAlgorithm.UseFilter = true;
                _algorithmList.Add(_basicSignalConditionerAlgorithm);
                //SumAlgorithm

                _sumAlgorithm = new SumAlgorithm();
                _sumAlgorithm.AddInputMeasureAlgorithm(_basicSignalConditionerAlgorithm);
                _sumAlgorithm.CreateOutput(_defaultDataStreamLength);
                _algorithmList.Add(_sumAlgorithm);

                //COPAlgorithm
                List<COPAlgorithm.PlateGeometryClass> lstpc = new List<COPAlgorithm.PlateGeometryClass>();
                COPAlgorithm.PlateGeometryClass ppc = new COPAlgorithm.PlateGeometryClass();
                ppc.distX = _usedDevs[0].Info.distX;
                ppc.distY = _usedDevs[0].Info.distY;
                ppc.SizeX = _usedDevs[0].Info.sizeX;
                ppc.SizeY = _usedDevs[0].Info.sizeY;
                ppc.isMobile = _usedDevs[0].Info.IsMobile > 0 ? true : false;
                ppc.isLeft = _usedDevs[0].Info.IsLeft > 0 ? true : false;
                lstpc.Add(ppc);
                if (_usedDevs.Count > 1)
                {
                    ppc = new COPAlgorithm.PlateGeometryClass();
                    ppc.distX = _usedDevs[1].Info.distX;
                    ppc.distY = _usedDevs[1].Info.distY;
                    ppc.SizeX = _usedDevs[1].Info.sizeX;
                    ppc.SizeY = _usedDevs[1].Info.sizeY;
                    ppc.isMobile = _usedDevs[1].Info.IsMobile > 0 ? true : false;
                    ppc.isLeft = _usedDevs[1].Info.IsLeft > 0 ? true : false;
                    lstpc.Add(ppc);
                }

                _centerOfPreasureAlgorithm = new COPAlgorithm();
                _centerOfPreasureAlgorithm.UpdatePeriode = 10;
                // COP reads the conditioned signal, not the sum, so it runs beside SumAlgorithm
                // instead of after it.
                _centerOfPreasureAlgorithm.AddInputMeasureAlgorithm(_basicSignalConditionerAlgorithm);
                _centerOfPreasureAlgorithm.PlateGeometries = lstpc;
                _centerOfPreasureAlgorithm.CreateOutput(_defaultDataStreamLength);
                _centerOfPreasureAlgorithm.SendUpdateEvents = true;
                _algorithmList.Add(_centerOfPreasureAlgorithm);
                // This must follow the assignment of PlateGeometries, because it reads them and
                // may rewrite their isMobile and isLeft flags.
                updateSystemGeometry();

                //endpoints
                _gewichtMessAlgorithm = new Gewichtmess();
                _gewichtMessAlgorithm.AddInputMeasureAlgorithm(_sumAlgorithm);
                _algorithmList.Add(_gewichtMessAlgorithm);

                //endpoints
                _jumpScanAlgorithm = new JumpScanAlgorithm();
                _jumpScanAlgorithm.AddInputMeasureAlgorithm(_sumAlgorithm);
                _algorithmList.Add(_jumpScanAlgorithm);

                //endpoints
                MaximalkraftAlgorithm = new MaximalkraftAlgorithm();
                MaximalkraftAlgorithm.AddInputMeasureAlgorithm(_sumAlgorithm);
                _algorithmList.Add(MaximalkraftAlgorithm);
            }

            return true;
        }

        
        /// <summary>
        /// Starts the four producing stages in upstream-to-downstream order and waits until the
        /// first three report Running; the endpoints are not started here.
        /// </summary>
        public bool startMeasureChain()
        {
            lock (initLock)
            {
                try
                {
                    // If any stage is null, nothing is started, but the wait below still runs and
                    // will return false.
                    if (_spsLinkDevice != null && _basicSignalConditionerAlgorithm != null && _sumAlgorithm != null && _centerOfPreasureAlgorithm != null)
                    {
                        _spsLinkDevice.DoStart();
                        _basicSignalConditionerAlgorithm.DoStart();
                        _sumAlgorithm.DoStart();
                        _centerOfPreasureAlgorithm.DoStart();
                    }
                }
                catch
                {
                    // An exception from any DoStart sets the error state; the stages started
                    // before it are not stopped here.
                    _currentMeasureProviderState = MeasureProviderState.error;
                    return false;
                }
                // On timeout, false is returned and the state stays as it was, so it is not set to
                // error.
                if (waitRunning(500))
                {
                    _currentMeasureProviderState = MeasureProviderState.running;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Works out the display size and configuration from the COP plate geometries; with none
        /// present, only an empty PlatformsGeometry is ensured.
        /// </summary>
        public void updateSystemGeometry()
        {
            if (_geometry == null) _geometry = new PlatformsGeometry();
            if (_centerOfPreasureAlgorithm == null || _centerOfPreasureAlgorithm.PlateGeometries == null) return;
            if (_centerOfPreasureAlgorithm.PlateGeometries.Count < 1) return;

            if (_centerOfPreasureAlgorithm.PlateGeometries[0].isMobile)
            {
                // A single mobile plate uses its own size: SizeX 50 and SizeY 40 give XSize 50 and
                // YSize 40 with the Mobile layout.
                if (_centerOfPreasureAlgorithm.PlateGeometries.Count < 2)
                {
                    _geometry.XSize = _centerOfPreasureAlgorithm.PlateGeometries[0].SizeX;
                    _geometry.YSize = _centerOfPreasureAlgorithm.PlateGeometries[0].SizeY;
                    _geometry.config = PlatformConfigEnum.Mobile;

                }
                else
                {
                    _geometry.config = PlatformConfigEnum.Lab;
                    //lab platforms
                    _geometry.XSize = _centerOfPreasureAlgorithm.PlateGeometries[0].SizeY + _centerOfPreasureAlgorithm.PlateGeometries[1].SizeY + _centerOfPreasureAlgorithm.PlateDistance;
                    _geometry.YSize = _centerOfPreasureAlgorithm.PlateGeometries[0].SizeX;
                    //display configuration
                    _centerOfPreasureAlgorithm.PlateGeometries[0].isMobile = false;
                    _centerOfPreasureAlgorithm.PlateGeometries[1].isMobile = false;
                    _centerOfPreasureAlgorithm.PlateGeometries[0].isLeft = true;
                    _centerOfPreasureAlgorithm.PlateGeometries[1].isLeft = false;
                }
            }
            else
            {
                if (_centerOfPreasureAlgorithm.PlateGeometries.Count < 2)
                {
                    if (_centerOfPreasureAlgorithm.PlateGeometries[0].isLeft)
                    {
                        _geometry.config = PlatformConfigEnum.single_left;
                    }
                    else
                    {
                        _geometry.config = PlatformConfigEnum.single_right;
                    }
                    // A single fixed plate is sized as if a second plate stood beside it: SizeY 40
                    // and PlateDistance 10 give XSize 90, and single_left or single_right records
                    // which side is present.
                    _geometry.XSize = _centerOfPreasureAlgorithm.PlateGeometries[0].SizeY * 2 + _centerOfPreasureAlgorithm.PlateDistance;
                    _geometry.YSize = _centerOfPreasureAlgorithm.PlateGeometries[0].SizeX;
                }
                else
                {
                    _geometry.config = PlatformConfigEnum.Lab;
                    //labplatforms
                    _geometry.XSize = _centerOfPreasureAlgorithm.PlateGeometries[0].SizeY + _centerOfPreasureAlgorithm.PlateGeometries[1].SizeY + _centerOfPreasureAlgorithm.PlateDistance;
                    _geometry.YSize = _centerOfPreasureAlgorithm.PlateGeometries[0].SizeX;
                }


            }
        }

        /// <summary>
        /// The timeout counts loop passes, not milliseconds; each pass sleeps 2 ms, so 500 passes
        /// last at least about one second. The COP stage is not checked.
        /// </summary>
        private bool waitRunning(long timeout)
        {
            long cnt =0;
            bool ok = false;
            if (_spsLinkDevice == null || _basicSignalConditionerAlgorithm == null || _sumAlgorithm == null) return false;

            while (cnt < timeout && !ok)
            {
                ok = _spsLinkDevice.State == AbstractMeasureAlgorithm.AbstractMeasureAlgorithmStateEnum.Running
                     && _basicSignalConditionerAlgorithm.State == AbstractMeasureAlgorithm.AbstractMeasureAlgorithmStateEnum.Running
                     && _sumAlgorithm.State == AbstractMeasureAlgorithm.AbstractMeasureAlgorithmStateEnum.Running;

                System.Threading.Thread.Sleep(2);
                cnt++;
            }


            return ok;
        }

        /// <summary>
        /// Makes the same Running check as waitRunning, once and without waiting; it gives false if
        /// any of the three stages is null.
        /// </summary>
        public bool testRunning()
        {
            bool ret = false;
            if (_spsLinkDevice != null && _basicSignalConditionerAlgorithm != null && _sumAlgorithm != null)
            {

                ret = _spsLinkDevice.State == AbstractMeasureAlgorithm.AbstractMeasureAlgorithmStateEnum.Running
                     && _basicSignalConditionerAlgorithm.State == AbstractMeasureAlgorithm.AbstractMeasureAlgorithmStateEnum.Running
                     && _sumAlgorithm.State == AbstractMeasureAlgorithm.AbstractMeasureAlgorithmStateEnum.Running;
            }
            return ret;
        }

        /// <summary>
        /// Sets the state to none first, stops each algorithm in build order, closes all devices
        /// and resets the fields. The result is false if a DoStop throws, which also skips the
        /// remaining stops, but the devices are closed anyway.
        /// </summary>
        public bool closeMeasureProvider()
        {
            bool ret = false;
            _currentMeasureProviderState = MeasureProviderState.none;
            if (_algorithmList != null)
            {
                try
                {
                    foreach (var item in _algorithmList)
                    {
                        if (item != null)
                            item.DoStop();
                    }
                    // Gives the stopped algorithms 100 ms before their devices are closed below.
                    System.Threading.Thread.Sleep(100);
                    ret = true;
                }
                catch
                {
                    ret = false;
                }
            }
            if (_devInventory != null)
                _devInventory.closeAllDevices();

            _devInventory = null;
            initProvider();

            return ret;
        }

       /// <summary>
       /// Reports how many samples are in the first output stream of the sum stage, or 0 when that
       /// stage or its streams are missing.
       /// </summary>
       public long getOperatedSamples()
       {
           if (_sumAlgorithm == null || _sumAlgorithm.OutputDataStreamList == null) return 0;
           if (_sumAlgorithm.OutputDataStreamList.Count <1) return 0;
           return _sumAlgorithm.OutputDataStreamList[0].Count;
       }
    }
}
