/*
 * Keeps the SPSLink devices that were opened and answered with an info block. openDevs builds this
 * list from device paths, DevInfoList exposes it, and closeDevice and closeAllDevices release it.
 * DeviceInfo pairs one open device with its info block.
 */
using System;
using System.Collections.Generic;
using ObraNex.SPSLink;


namespace ObraNex.Measure
{
    public class SPSLinkInventory
    {
        private List<DeviceInfo> _devInfoList;
        public SPSLinkInventory()
        {

        }


        public List<string> getPathList()
        {
            return SPSLinkUtilities.getDeviceSPSLinkPathList();
        }
        /// <summary>
        /// Returns 0 on success, -1 for a null or empty path list, -2 when device initialisation
        /// returns null, -3 when it returns an empty list, and -4 when fewer devices than paths
        /// ended up usable; in the -4 case the usable devices stay open and listed.
        /// </summary>
        public int openDevs(List<string> PathList)
        {
            if (PathList == null) return -1;
            if (PathList.Count < 1) return -1;
             List<SPSLinkInterface> devlist = SPSLinkUtilities.initSPSLinkDeviceToDefault(PathList);
             if (devlist != null)
             {
                 _devInfoList = new List<DeviceInfo>();
                 if (devlist.Count > 0)
                 {
                     foreach (var item in devlist)
                     {
                         DeviceInfo info = new DeviceInfo();
                         info.Device = item;
                         info.Info =  SPSLinkUtilities.getDeviceInfoBlock(item);
                         // A device without an info block is closed at once and left out of the
                         // list, which is what leads to the -4 result below.
                         if (item != null && info.Info != null)
                         {
                             _devInfoList.Add(info);
                         }
                         else if (item != null)
                         {
                             item.closeDevice();
                         }
                     }
                 }
                 else
                 {
                     return -3;
                 }
                 
             }
             else
             {
                 return -2;
             }
             // Example: two paths with only one readable info block give -4.
             if (PathList.Count > _devInfoList.Count)
             {
                 return -4;
             }
          return 0;
        }

        public List<DeviceInfo> DevInfoList
        {
            get 
            {
                // The list is created on first access, so callers get an empty list rather than
                // null before openDevs has run.
                if (_devInfoList == null)
                {
                    _devInfoList = new List<DeviceInfo>();
                }
                return _devInfoList; 
            }
        }

        public void closeDevice(DeviceInfo dev)
        {
            if (dev == null) return;
            // Removes the entry before closing its device; closeAllDevices, by contrast, closes
            // the devices but leaves them in the list.
            _devInfoList.Remove(dev);
            dev.Device.closeDevice();
        }
        public void closeAllDevices()
        {
            if (_devInfoList == null) return;
            if (_devInfoList.Count < 1) return;
            foreach (var item in _devInfoList)
            {
                item.Device.closeDevice();
            }
        }


        public class DeviceInfo
        {
            private ObraNex.SPSLink.SPSLinkInterface _device;
            private SPSLinkBlockUtilities.InfoBlockStruct _info;
            public DeviceInfo()
            {
                
            }

            public ObraNex.SPSLink.SPSLinkInterface Device
            {
                get { return _device; }
                set { _device = value; }
            }

            public SPSLinkBlockUtilities.InfoBlockStruct Info
            {
                get { return _info; }
                set { _info = value; }
            }
        }
    }
}
