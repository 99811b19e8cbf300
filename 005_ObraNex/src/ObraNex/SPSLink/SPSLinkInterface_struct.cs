/*
 * Defines the 18-byte block header with explicit, byte-packed field offsets, so it marshals
 * directly to and from the wire bytes that readBlock, writeBlock and operateBlock handle.
 */
using System;
using System.Runtime.InteropServices;

namespace ObraNex.SPSLink
{
   public partial class SPSLinkInterface : IDisposable
   {

      #region protokoll - data structs
      [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 18)]
      public struct SPSLinkBlockHeaderStruct
      {
         [MarshalAs(UnmanagedType.U4)]
         [FieldOffset(0)]
         public UInt32 BlockStart;  //<SPS (0x5350533C)

         /// <summary>
         /// Left 0 while writeBlock computes the CRC over the frame, then patched into bytes 4–7.
         /// </summary>
         [MarshalAs(UnmanagedType.U4)]
         [FieldOffset(4)]
         public UInt32 CRCCode;

         [MarshalAs(UnmanagedType.U2)]
         [FieldOffset(8)]
         public UInt16 ReceiverAdress;

         [MarshalAs(UnmanagedType.U2)]
         [FieldOffset(10)]
         public UInt16 SenderAdress;

         [MarshalAs(UnmanagedType.U2)]
         [FieldOffset(12)]
         public UInt16 BlockNumber;

         [MarshalAs(UnmanagedType.U1)]
         [FieldOffset(14)]
         public byte Version;

         [MarshalAs(UnmanagedType.U1)]
         [FieldOffset(15)]
         public byte DataType;

         /// <summary>
         /// Counts only the payload, not the 18 header bytes or the 4-byte end token.
         /// </summary>
         [MarshalAs(UnmanagedType.U2)]
         [FieldOffset(16)]
         public UInt16 DataLength;
      }
      #endregion
   }
}
