using System;
using System.Text;
using System.Runtime.InteropServices;

namespace ObraNex.SPSLink
{
    public class SPSLinkBlockUtilities  //Class that converts the SPSLink data blocks to structures that are easier to handle in c#/.net
    {
        public class InfoBlockStruct //structure corresponding to a common SPSLib data block
        {                           // The data blocks are all packed structures, so use offsets as row below
            //Order Offset
            public float[] offset = new float[16];       //0 4
            public float[] amplification = new float[16];//4 68
            public float sizeX;                          //5 132
            public float sizeY;                          //6 136
            public float distX;                          //7 140
            public float distY;                          //8 144
            public float extra1;                         //9 148
            public float extra2;                         //10 152
            public float extra3;                         //11 156
            public byte IsMobile;                        //12 160
            public byte IsLeft;                          //13 161
            public byte DeviceType;                      //14 162
            public byte IsExtra2;                        //15 163
            public byte[] DevName = new byte[24];        //16 164
            public byte[] Customer = new byte[24];       //17 188
            public byte[] SerNumber = new byte[24];      //18 212
            public byte[] extraInfo = new byte[24];      //19 236

            //                                           //256 Bytes
        }
        /// <summary>
        /// This returns false, with a default-filled info, for null or short input. Text fields are
        /// copied as raw bytes with no decoding.
        /// </summary>
        public static bool arrayToInfoStruct(byte[] data, out InfoBlockStruct info)
        {
            info = new InfoBlockStruct();
            if (data == null)
                return false;
            // The reader skips 4 leading bytes and then reads the 256-byte block, so it needs 4 +
            // 256 = 260 bytes. Each field sits 4 bytes later than in the block itself.
            if (data.Length < 260)
                return false;
            try {
                Buffer.BlockCopy(data, 4, info.offset, 0, 64);
                Buffer.BlockCopy(data, 68, info.amplification, 0, 64);
                info.sizeX = BitConverter.ToSingle(data, 128 + 4);
                info.sizeY = BitConverter.ToSingle(data, 128 + 8);
                info.distX = BitConverter.ToSingle(data, 128 + 12);
                info.distY = BitConverter.ToSingle(data, 128 + 16);
                info.extra1 = BitConverter.ToSingle(data, 128 + 20);
                info.extra2 = BitConverter.ToSingle(data, 128 + 24);
                info.extra3 = BitConverter.ToSingle(data, 128 + 28);
                info.IsMobile = data[128+32];
                info.IsLeft = data[128+33];
                info.DeviceType = data[128 + 34];
                info.IsExtra2 = data[128 + 35];
                Buffer.BlockCopy(data, 128 + 36, info.DevName, 0, 24);
                Buffer.BlockCopy(data, 128 + 60, info.Customer, 0, 24);
                Buffer.BlockCopy(data, 128 + 84, info.SerNumber, 0, 24);
                Buffer.BlockCopy(data, 128 + 108, info.extraInfo, 0, 24);
            }
            catch {
                return false;
            }
            return true;
        }
        public static bool infoStructToArray(InfoBlockStruct info, out byte[] data)
        {
            // The writer produces only the bare 256-byte block at offset 0, without the 4 leading
            // bytes that arrayToInfoStruct skips.
            data = new byte[256];
            if (info == null)
                return false;
            try
            {
                Buffer.BlockCopy(info.offset, 0, data, 0, 64);
                Buffer.BlockCopy(info.amplification, 0, data, 64, 64);
                Buffer.BlockCopy(BitConverter.GetBytes(info.sizeX), 0, data, 128, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(info.sizeY), 0, data, 128 + 4, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(info.distX), 0, data, 128 + 8, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(info.distY), 0, data, 128 + 12, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(info.extra1), 0, data, 128 + 16, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(info.extra2), 0, data, 128 + 20, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(info.extra3), 0, data, 128 + 24, 4);
                data[128 + 28] = info.IsMobile;
                data[128 + 29] = info.IsLeft;
                data[128 + 30] = info.DeviceType;
                data[128 + 31] = info.IsExtra2;
                Buffer.BlockCopy(info.DevName, 0, data, 128 + 32, 24);
                Buffer.BlockCopy(info.Customer, 0, data, 128 + 56, 24);
                Buffer.BlockCopy(info.SerNumber, 0, data, 128 + 80, 24);
                Buffer.BlockCopy(info.extraInfo, 0, data, 128 + 104, 24);

            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// timeout is in milliseconds and is compared with the command stopwatch. On return it
        /// holds the elapsed time measured last. If the state is already ok, this returns true
        /// with cmdData still null.
        /// </summary>
        public static bool waitCMDAnswer(SPSLinkInterface device, ref double timeout, out byte[] cmdData)
        {
            cmdData = null;
            if (device == null)
                return false;
            if (timeout <= 0.0)
                return false;
            if (device.CmdState == SPSLinkInterface.SPSLinkCmdState.ok)
                return true;
            if (device.CmdState == SPSLinkInterface.SPSLinkCmdState.fail)
                return false;
            if (device.CmdState == SPSLinkInterface.SPSLinkCmdState.pending)
            {
                // The caller's timeout is also set as the device's default send timeout.
                device.DefaultSendTimeout = timeout;
                SPSLinkInterface.SPSLinkInterfaceError status = SPSLinkInterface.SPSLinkInterfaceError.ok;
                byte[] rxdata = null;
                Double min_timeout = device.CmdStopWatch.ElapsedMilliseconds;
                // The loop ends on a read error, when the elapsed time reaches timeout, or when
                // the command becomes ok.
                while ((status == SPSLinkInterface.SPSLinkInterfaceError.ok) && (min_timeout < timeout) && (device.CmdState != SPSLinkInterface.SPSLinkCmdState.ok))
                {
                    status = device.readBlock(out rxdata);

                    if (status == SPSLinkInterface.SPSLinkInterfaceError.ok)
                    {
                        // Errors from operateBlock are ignored, so a bad block does not end the
                        // wait. Only a read error or the timeout does.
                        status = device.operateBlock(rxdata);
                        if (status != SPSLinkInterface.SPSLinkInterfaceError.ok)
                            status = SPSLinkInterface.SPSLinkInterfaceError.ok; // Get a timeout anyways at the end

                    }
                    min_timeout = device.CmdStopWatch.ElapsedMilliseconds;
                }
                timeout = min_timeout;
                if (device.CmdState == SPSLinkInterface.SPSLinkCmdState.ok)
                {
                    // The answer is taken from the last block read, which is the one that moved
                    // the state to ok.
                    cmdData = device.stripSPSLinkBlock(rxdata);
                    return true;
                }
                cmdData = null;
                return false;
            }
            // Any state other than ok, fail or pending is reported as success with no data.
            return true;
        }

        public  static bool extractFloatSamples(byte[] data, out float[] samples, out UInt32 channels, out UInt32 lines, out Int64[] SampleNumber)
        {
            samples = null;
            channels = 0;
            lines = 0;
            SampleNumber = null;
            if (data == null)
                return false;
            // 14 bytes covers the 2-byte header, one offset entry, the 10-byte subframe head and
            // nothing more. A shorter packet cannot hold one float and is rejected.
            if (data.Length < 14) //need to have atleast one sample
                return false;
            int arraysize = data[1];
            // The subframe count is byte 1 of the packet. More than 44 is rejected before any
            // array is sized from it.
            if (arraysize>44)
                return false;
            // This holds at most 120 floats. A packet with more floats in total throws
            // IndexOutOfRangeException, which the catch below turns into false. Offsets that point
            // past the end of data end the same way.
            float[] tempArray = new float[120]; //Max 30 lines, 4 ch
            Int64[] SilenceArray = new Int64[arraysize];
            int j = 0; //counter over tempArray
            int outch = 0;//how many channels in one sample
            int n1 = 0;// index to position where sample starts
            int n2 = 0;// index to position where the actual data starts
            int i = 0;// index for the subframes
            try //don't understand exactly when this may go wrong
            {
                for (i = 0; i < arraysize; i++) //Check all subframes in packet
                {
                    // Subframe offsets are 16-bit values stored right after byte 1 and count from
                    // the end of that offset table. For example, with 3 subframes and a stored
                    // offset of 0, the subframe starts at 0 + 3*2 + 2 = 8.
                    n2 = (int)BitConverter.ToUInt16(data, 2 + 2 * i) + arraysize * 2 + 2; //position of subframe
                    // Only float32 subframes are collected. Other types are skipped and do not
                    // count toward lines.
                    if (data[n2] == (byte)SPSLinkBlockUtilities.SPSLinkSampleDataTypes.SPS_LINK_float32)
                    {
                        // Subframe layout is a type byte at n2, an 8-byte sample number at n2+1, a
                        // channel count at n2+9, and then that many 4-byte floats from n2+10.
                        outch = data[n2 + 9];
                        // Each float32 subframe overwrites channels, so the reported value is the
                        // channel count of the last one. Samples are laid out flat, with all
                        // channels of one line before the next line.
                        channels = (uint)outch;
                        SilenceArray[lines] = BitConverter.ToInt64(data, n2 + 1);
                        lines++;
                        for (int n = 0; n < outch; n++)
                        {
                            n1 = n2 + 10 + n * 4;
                            tempArray[j] = BitConverter.ToSingle(data, n1);
                            j++;
                        }
                    }
                }

                // This succeeds only if at least one float32 subframe with a nonzero channel count
                // was found. Otherwise every out value is reset and the result is false.
                if ((j > 0) && (lines > 0) && (channels > 0))
                {
                    samples = new float[j];
                    Buffer.BlockCopy(tempArray, 0, samples, 0, Buffer.ByteLength(samples));
                    SampleNumber = new Int64[lines];
                    Buffer.BlockCopy(SilenceArray, 0, SampleNumber, 0, Buffer.ByteLength(SampleNumber));

                }
                else
                {
                    samples = null; //if not a complete sample set return false
                    lines = 0;
                    channels = 0;
                    SampleNumber = null;
                    return false;
                }
            }
            catch
            {
                samples = null; //if something went wrong (exception) return false
                lines = 0;
                channels = 0;
                SampleNumber = null;
                return false;
            }

            return true;
        }

        public static bool extractCommand(byte[] data, out UInt32 Command, out byte[] cmdData)
        {
            Command = 0;
            cmdData = null;
            if (data == null)
                return false;
            if (data.Length < 4) //need to have atleast the command
                return false;
            // BitConverter uses the machine's byte order, which is little-endian on the usual .NET
            // Framework targets.
            Command = System.BitConverter.ToUInt32(data, 0);
            // A block of exactly 4 bytes gives an empty, non-null cmdData.
            cmdData = new byte[data.Length - 4];
            Buffer.BlockCopy(data, 4, cmdData, 0, data.Length - 4);
            return true;
        }


        [Flags]
        public enum SPSLinkSampleDataTypes : byte //all the legal types of SPSLink data we use
        {
            SPS_LINK_Byte = 0x00,        // 0
            SPS_LINK_Bit8 = 0x01,        // 1
            SPS_LINK_CHAR = 0x02,        // 2
            SPS_LINK_res1 = 0x03,        // 3
            SPS_LINK_Int16 = 0x04,       // 4
            SPS_LINK_Bit16 = 0x05,       // 5 
            SPS_LINK_UniCode = 0x06,     // 6
            SPS_LINK_res2 = 0x07,        // 7
            SPS_LINK_Int32 = 0x08,       // 8
            SPS_LINK_Bit32 = 0x09,       // 9
            SPS_LINK_float32 = 0x0a,     // 10
            SPS_LINK_res3 = 0x0b,        // 11
            SPS_LINK_Int64 = 0x0c,       // 12
            SPS_LINK_Bit64 = 0x0d,       // 13
            SPS_LINK_float64 = 0x0e,     // 14
            SPS_LINK_res4 = 0x0f,        // 15
            SPS_LINK_res5 = 0x10,        // 16
            SPS_LINK_int128 = 0x11       // 17
        };
        /// <summary>
        /// This describes the first bytes of a sample packet. NrSubFrames is the byte that
        /// extractFloatSamples reads as data[1].
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 4)]
        public struct SPSLinkSampleHeaderStruct //The Header of an SPSLink Sample data block
        {
            [FieldOffset(0)]
            [MarshalAs(UnmanagedType.U1)]
            public byte TaskID;
            [FieldOffset(1)]
            [MarshalAs(UnmanagedType.U1)]
            public byte NrSubFrames;

            [FieldOffset(2)]
            [MarshalAs(UnmanagedType.U1)]
            public byte Offsets;
        };
    }
}
