/*
 * Tests the SPSLink framing layer on a device object that has no pipe behind it. Reflection sets
 * the device's private ready flag and fetches its input buffer. The tests then write frames into
 * that buffer the way a reader thread would. Frame assembles header, payload, end token and CRC,
 * while SamplePayload and FloatSubframe build the sample payload that extractFloatSamples parses.
 * The cases cover reading and parsing a sample frame, skipping or refusing corrupted frames, a
 * device-info command answer, a synchronous read with nothing to read, and how ByteBuffer behaves
 * when full and on rewind.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using ObraNex.SPSLink;
using Xunit;

namespace ObraNex.Tests
{
    public class SPSLinkFrameTests
    {
        // An opened plate without USB: the device counts as ok and the test fills its input buffer
        // as the reader thread would (AsyncRead makes readBlock wait on the buffer).
        static SPSLinkInterface Device(out ByteBuffer input)
        {
            var dev = new SPSLinkInterface { AsyncRead = true };
            // The buffer must exist before the reflection read below, which returns whatever
            // inBuffer holds at that moment.
            dev.createInputBuffer(4096);
            // Both fields are reached by name; if either is renamed, GetField returns null and the
            // call on it throws NullReferenceException.
            typeof(SPSLinkInterface).GetField("_deviceOk", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dev, true);
            input = (ByteBuffer)typeof(SPSLinkInterface).GetField("inBuffer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dev);
            return dev;
        }

        // A frame as writeBlock lays it out, with the sender and receiver addresses a plate uses.
        static byte[] Frame(SPSLinkInterface dev, SPSLinkInterface.SPSLinkFrameTypes type, byte[] data)
        {
            // DataLength is a ushort, so a payload can be at most 65535 bytes.
            var header = new SPSLinkInterface.SPSLinkBlockHeaderStruct
            {
                BlockStart = 0x5350533C, ReceiverAdress = 0, SenderAdress = 0xFFFF, Version = 1,
                DataType = (byte)type, DataLength = (ushort)data.Length
            };
            // Layout: 18-byte header, the payload, then a 4-byte end token, so a 3-byte payload
            // gives a 25-byte frame.
            byte[] frame = new byte[data.Length + 22];
            Buffer.BlockCopy(dev.BlockHeaderToArray(header), 0, frame, 0, 18);
            Buffer.BlockCopy(data, 0, frame, 18, data.Length);
            Buffer.BlockCopy(Encoding.ASCII.GetBytes("sps>"), 0, frame, data.Length + 18, 4);
            // The CRC is computed last, after the end token is in place, over the bytes from
            // offset 8, and it goes into bytes 4 to 7.
            Buffer.BlockCopy(BitConverter.GetBytes(CRC32.crc32(frame, 8)), 0, frame, 4, 4);
            return frame;
        }

        /// <summary>
        /// A negative result from insertBlock means the bytes were refused, as the last test shows
        /// for a full buffer.
        /// </summary>
        static void Put(ByteBuffer input, byte[] bytes) => Assert.True(input.insertBlock(bytes, bytes.Length) >= 0);

        /// <summary>
        /// Layout: a type byte, an 8-byte sample number, a count byte, then 4 bytes per float.
        /// Three values make 1 + 8 + 1 + 12 = 22 bytes, and the count byte limits a subframe to 255
        /// values.
        /// </summary>
        static byte[] FloatSubframe(long sample, params float[] values)
        {
            var s = new MemoryStream();
            s.WriteByte((byte)SPSLinkBlockUtilities.SPSLinkSampleDataTypes.SPS_LINK_float32);
            s.Write(BitConverter.GetBytes(sample), 0, 8);
            s.WriteByte((byte)values.Length);
            foreach (float v in values) s.Write(BitConverter.GetBytes(v), 0, 4);
            return s.ToArray();
        }

        /// <summary>
        /// After a leading 1 and the subframe count comes one 2-byte offset per subframe, counted
        /// from the start of the subframe data. For the sample test that gives offsets 0, 22 and
        /// 25.
        /// </summary>
        static byte[] SamplePayload(params byte[][] subframes)
        {
            var s = new MemoryStream();
            s.WriteByte(1);
            s.WriteByte((byte)subframes.Length);
            int offset = 0;
            foreach (var sub in subframes) { s.Write(BitConverter.GetBytes((ushort)offset), 0, 2); offset += sub.Length; }
            foreach (var sub in subframes) s.Write(sub, 0, sub.Length);
            return s.ToArray();
        }

        [Fact]
        public void SampleFrameIsReadBackAndParsed()
        {
            var dev = Device(out var input);
            // The three-byte middle subframe produces no samples: only the six floats of the outer
            // two are expected, in two lines.
            byte[] payload = SamplePayload(FloatSubframe(400, 1f, 2f, 3f), new byte[] { 0x04, 9, 9 }, FloatSubframe(401, 4f, 5f, 6f));
            byte[] frame = Frame(dev, SPSLinkInterface.SPSLinkFrameTypes.SampleFrame, payload);
            Put(input, frame);

            // readBlock returns the whole frame byte for byte, header and end token included.
            Assert.Equal(SPSLinkInterface.SPSLinkInterfaceError.ok, dev.readBlock(out byte[] block));
            Assert.Equal(frame, block);
            Assert.Equal(SPSLinkInterface.SPSLinkInterfaceError.ok, dev.operateBlockLocal(block, out var type, out byte[] data));
            Assert.Equal(SPSLinkInterface.SPSLinkFrameTypes.SampleFrame, type);

            // Each float subframe is one line of three channels, and its sample number goes into
            // numbers in order.
            Assert.True(SPSLinkBlockUtilities.extractFloatSamples(data, out float[] samples, out uint channels, out uint lines, out long[] numbers));
            Assert.Equal(new[] { 1f, 2f, 3f, 4f, 5f, 6f }, samples);
            Assert.Equal(3u, channels);
            Assert.Equal(2u, lines);
            Assert.Equal(new long[] { 400, 401 }, numbers);
            // The standard IEEE CRC-32 check value, over the bytes from offset 8 as frames use it.
            Assert.Equal(0xCBF43926u, CRC32.crc32(Encoding.ASCII.GetBytes("<SPS....123456789"), 8));
        }

        [Fact]
        public void BadFramesAreRefused()
        {
            var dev = Device(out var input);
            byte[] good = Frame(dev, SPSLinkInterface.SPSLinkFrameTypes.Data, new byte[] { 1, 2, 3 });

            byte[] badCrc = (byte[])good.Clone();
            // Only the stored CRC is changed and start and end tokens stay intact, so the frame is
            // reported as CRCError instead of being skipped.
            badCrc[4] ^= 0xFF;
            Put(input, badCrc);
            Assert.Equal(SPSLinkInterface.SPSLinkInterfaceError.CRCError, dev.readBlock(out byte[] block));

            // A bad start token and a bad end token are skipped; the next good frame is returned.
            byte[] badStart = Frame(dev, SPSLinkInterface.SPSLinkFrameTypes.Data, new byte[] { 7, 7, 7 });
            // Byte 3 lies inside the 4-byte start token at the front of the header.
            badStart[3] = (byte)'X';
            byte[] badEnd = Frame(dev, SPSLinkInterface.SPSLinkFrameTypes.Data, new byte[] { 8, 8, 8 });
            badEnd[badEnd.Length - 1] = 0;
            Put(input, badStart);
            Put(input, badEnd);
            Put(input, good);
            Assert.Equal(SPSLinkInterface.SPSLinkInterfaceError.ok, dev.readBlock(out block));
            Assert.Equal(good, block);
            // A Count of 0 shows that the skipped frames were consumed, not left in the buffer.
            Assert.Equal(0, input.Count);
        }

        [Fact]
        public void DeviceInfoAnswerIsParsed()
        {
            var dev = Device(out var input);
            // Values sit in several fields, including array slots 2 and 15, so a shifted or
            // cut-off array in the serialization would show up in the comparison.
            var info = new SPSLinkBlockUtilities.InfoBlockStruct { sizeX = 0.81f, sizeY = 0.6f, distX = 0.1f, IsLeft = 1, DeviceType = 3 };
            info.offset[2] = -1.5f;
            info.amplification[15] = 2.5f;
            Encoding.ASCII.GetBytes("Plate").CopyTo(info.DevName, 0);
            Assert.True(SPSLinkBlockUtilities.infoStructToArray(info, out byte[] block));

            // getDeviceInfoBlock's path: command 3002 pending, the plate's ack [3002][info] read back.
            dev.sendCommand(3002, null);
            Assert.Equal(SPSLinkInterface.SPSLinkCmdState.pending, dev.CmdState);
            // The ack payload is the 4-byte command number followed by the info block.
            byte[] ack = new byte[4 + block.Length];
            BitConverter.GetBytes(3002u).CopyTo(ack, 0);
            block.CopyTo(ack, 4);
            Put(input, Frame(dev, SPSLinkInterface.SPSLinkFrameTypes.commandAck, ack));

            // The timeout is passed by ref, so waitCMDAnswer may change it; a fresh local keeps
            // that from affecting anything else.
            double timeout = 1000;
            Assert.True(SPSLinkBlockUtilities.waitCMDAnswer(dev, ref timeout, out byte[] answer));
            Assert.True(SPSLinkBlockUtilities.arrayToInfoStruct(answer, out var read));
            Assert.Equal(info.offset, read.offset);
            Assert.Equal(info.amplification, read.amplification);
            Assert.Equal(new[] { 0.81f, 0.6f, 0.1f }, new[] { read.sizeX, read.sizeY, read.distX });
            Assert.Equal(1, read.IsLeft);
            Assert.Equal(3, read.DeviceType);
            Assert.Equal(info.DevName, read.DevName);
        }

        [Fact]
        public void SyncReadGivesUpWhenThePlateIsGone()
        {
            // Without a reader thread readBlock reads the pipe itself; the plate is not there.
            var dev = Device(out _);
            // AsyncRead is switched off after Device has created the buffer, so readBlock now goes
            // to the pipe instead of the buffer.
            dev.AsyncRead = false;

            // Running readBlock on a task with a 5 s wait makes a hanging read fail the test
            // instead of blocking the run.
            var read = Task.Run(() => dev.readBlock(out _));

            Assert.True(read.Wait(5000), "readBlock did not return");
            Assert.Equal(SPSLinkInterface.SPSLinkInterfaceError.readError, read.Result);
        }

        [Fact]
        public void ByteBufferRefusesWhenFullAndRewindsWhatWasRead()
        {
            var buffer = new ByteBuffer(8);
            Put(buffer, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            // The ninth byte is refused with a negative result and the eight stored bytes stay as
            // they were.
            Assert.True(buffer.insertBlock(new byte[] { 9 }, 1) < 0);

            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, buffer.getBlock(5));
            // The reader thread fills the room again before readBlock gives the bytes back.
            Put(buffer, new byte[] { 9, 10, 11, 12, 13 });
            // After the refill the buffer holds 8 bytes again, and rewind puts the 5 read bytes
            // back in front of them, 13 in all, more than the capacity of 8.
            buffer.rewind(5);
            Assert.Equal(13, buffer.Count);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 }, buffer.getBlock(13));
            // getNextByte reports false once the buffer is empty.
            Assert.False(buffer.getNextByte(out _));
        }
    }
}
