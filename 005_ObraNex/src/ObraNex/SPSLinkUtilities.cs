/*
 * Finds SPSLink device paths, opens and starts each device, and asks an opened device for its info
 * block. getDeviceSPSLinkPathList produces the path list that initSPSLinkDeviceToDefault consumes.
 * Each device that opens and starts reading comes back as a numbered SPSLinkInterface.
 * getDeviceInfoBlock then takes one of those devices and exchanges a single command with it.
 */
namespace ObraNex
{
    #region FILE HEADER
    /****************************************************
    
    FILE NAME:  SPSLinkScion.cs
    PURPOSE: utility functions to find, initialise and query SPSLink-Devices.
    REQ:     none
    FCTS/CLASSES: SPSLinkUtilities

    ****************************************************/
    #endregion FILE HEADER
    #region USING
    using System.Collections.Generic;
    using System.IO.Ports;

    using ObraNex.SPSLink;
    #endregion USING

    #region NAMESPACE DEF
    namespace SPSLink
    #endregion NAMESPACE DEF
    {
        /// <summary>
        /// Utility Class: Functions to find SPSLink-Device, to init SPSLink-Device and ObraNex-Class-Optional
        /// and set default Settings, Function to get Devcice Info
        /// </summary>
        public class SPSLinkUtilities
        {
            public SPSLinkUtilities()
            {
                
            }

            /// <summary>
            /// Returns the paths that DevicePath.getDeviceList reports for the driver GUID from
            /// GetSPSLinkTreiberGuid; the result is meant as input to initSPSLinkDeviceToDefault.
            /// </summary>
            public static List<string> getDeviceSPSLinkPathList()
            {
                return DevicePath.getDeviceList(DevicePath.GetSPSLinkTreiberGuid());
            }

            /// <summary>
            /// Returns null for a null list and an empty list for an empty one. A device is kept
            /// only if both openDevice and startAsyncRead succeed. Devices whose open fails are
            /// skipped and leave no entry.
            /// </summary>
            public static List<SPSLinkInterface> initSPSLinkDeviceToDefault(List<string> PathList)
            {
                if (PathList is null)
                {
                    // no path specified or no device found
                    return null;
                }

                List<SPSLinkInterface> deviceList = new List<SPSLinkInterface>();
                // Counts only kept devices, so Ids stay consecutive from 0. For paths A, B, C
                // where B fails startAsyncRead: A gets Dev0/Id 0, B is named Dev1 and closed, C
                // gets Dev1/Id 1.
                int id = 0;
                foreach (string path in PathList)
                {
                    SPSLinkInterface tmpDevice = new SPSLinkInterface();
                    if (tmpDevice.openDevice(path) == SPSLinkInterface.SPSLinkInterfaceError.ok)
                    {
                        //Name Device
                        tmpDevice.DeviceName = $"Dev{id}";
                        //Create InputBuffer and start async Read
                        tmpDevice.createInputBuffer(160000);
                        if (tmpDevice.startAsyncRead() == SPSLinkInterface.SPSLinkInterfaceError.ok)
                        {
                            // The post-increment assigns the current id before advancing, matching
                            // the Dev{id} name set above.
                            tmpDevice.Id = id++;
                            deviceList.Add(tmpDevice);
                        }
                        else
                        {
                            // The device was opened, so it is stopped and closed here rather than
                            // left open when it is dropped from the list.
                            tmpDevice.stopAsyncRead();
                            tmpDevice.closeDevice();
                        }
                    }
                }

                return deviceList;
            }

            /// <summary>
            /// Returns null when the device is null, not DeviceOk, the command cannot be sent, the
            /// wait fails, or no data arrives. Otherwise returns the struct filled from the answer
            /// bytes.
            /// </summary>
            public static SPSLinkBlockUtilities.InfoBlockStruct getDeviceInfoBlock(SPSLinkInterface device)
            {
                if (device is null)
                {
                    return null;
                }

                if (device.DeviceOk)
                {
                    uint commandCode = 3002;

                    //Recommended timeout for special dma commands is 1s
                    double timeout = 1000;

                    byte[] bpointer = null;

                    //send command to fram
                    SPSLinkInterface.SPSLinkInterfaceError Errorcode = device.sendCommand(commandCode, null);

                    // Allows one retry. CmdState is forced back to ok so the second sendCommand is
                    // not refused for the same leftover state. A second failure falls through to
                    // the null return.
                    if ((Errorcode == SPSLinkInterface.SPSLinkInterfaceError.prevCmdFailed)
                         || (Errorcode == SPSLinkInterface.SPSLinkInterfaceError.cmdPending)
                         )
                    {
                        /*Retry send command*/
                        device.CmdState = SPSLinkInterface.SPSLinkCmdState.ok;
                        Errorcode = device.sendCommand(commandCode, null);
                    }

                    // Stays null if waitCMDAnswer returns false, so a timed-out wait also yields
                    // null.
                    SPSLinkBlockUtilities.InfoBlockStruct deviceInfoBlock = null;
                    if (Errorcode == SPSLinkInterface.SPSLinkInterfaceError.ok)
                    {
                        /*Wait to Command Answer*/
                        if (SPSLinkBlockUtilities.waitCMDAnswer(device, ref timeout, out bpointer))
                        {
                            if (!(bpointer is null))
                            {
                                SPSLinkBlockUtilities.arrayToInfoStruct(bpointer, out deviceInfoBlock);
                            }
                            else
                            {
                                //no data
                                return null;
                            }
                        }

                        return deviceInfoBlock;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }


        } //class SPSLinkUtilities
    } //namespace ObraNex.SPSLink
} //namespace
