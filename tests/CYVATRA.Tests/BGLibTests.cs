/*
 * Checks BGLib command encoding byte by byte. It also checks that responses fed into MyComm's
 * private BGLib answer its blocking calls with success or failure.
 */
using System.Reflection;
using Bluegiga;
using CYVATRA.DeviceUI.LE.Comm;
using Xunit;

namespace CYVATRA.Tests
{
    public class BGLibTests
    {
        [Fact]
        public void CommandHasTheProtocolHeaderAndLittleEndianPayload()
        {
            // In the header 0, 15, 6, 3, the payload length 15 is 6 address bytes, 1 type byte and
            // four 16-bit values. Each value is written low byte first, so 0x0102 becomes 0x02,
            // 0x01.
            byte[] cmd = new BGLib().BLECommandGAPConnectDirect(new byte[] { 1, 2, 3, 4, 5, 6 }, 1, 0x40, 0x60, 0x64, 0x0102);
            Assert.Equal(new byte[] { 0, 15, 6, 3, 1, 2, 3, 4, 5, 6, 1, 0x40, 0, 0x60, 0, 0x64, 0, 0x02, 0x01 }, cmd);

            // Payload length 6 covers connection 2, attribute 0x1234 written as 0x34, 0x12, and
            // the data prefixed with its length 2.
            byte[] write = new BGLib().BLECommandATTClientAttributeWrite(2, 0x1234, new byte[] { 1, 0 });
            Assert.Equal(new byte[] { 0, 6, 4, 5, 2, 0x34, 0x12, 2, 1, 0 }, write);
        }

        [Fact]
        public void ResponseBytesAnswerTheWaitingMyCommCall()
        {
            var comm = new MyComm("COM7", false);
            try
            {
                // The worker thread subscribes MyComm to its BGLib before it opens the port.
                System.Threading.Thread.Sleep(300);
                // Reading the private field bglib ties the test to that name: if the field is
                // renamed, GetField returns null and the test fails.
                var bglib = (BGLib)typeof(MyComm).GetField("bglib", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(comm);
                // gap connect_direct response: result 0, connection handle 3.
                foreach (byte b in new byte[] { 0, 3, 6, 3, 0, 0, 3 })
                    bglib.Parse(b);
                byte handle = 0;
                // The response is parsed before the call, so this relies on MyComm keeping a
                // received response until the matching call takes it. Result bytes 0, 0 mean
                // success, and handle 3 is returned.
                Assert.True(comm.StartReading(new byte[6], 0, 0x40, 0x60, 0x64, 0, ref handle));
                Assert.Equal(3, handle);

                // A refused connect (result 0x0181) gives false and leaves the handle alone.
                foreach (byte b in new byte[] { 0, 3, 6, 3, 0x81, 0x01, 4 })
                    bglib.Parse(b);
                // Result bytes 0x81, 0x01 read little-endian as 0x0181. The trailing 4 must not
                // reach handle.
                Assert.False(comm.StartReading(new byte[6], 0, 0x40, 0x60, 0x64, 0, ref handle));
                Assert.Equal(3, handle);

                // A refused group read, find information, write or read (result 0x0181) gives false.
                foreach (byte command in new byte[] { 1, 3, 5, 4 })
                    foreach (byte b in new byte[] { 0, 3, 4, command, 3, 0x81, 0x01 })
                        bglib.Parse(b);
                // The responses were queued as commands 1, 3, 5, 4, the same order as these four
                // calls.
                Assert.False(comm.DiscoverServices(3, new byte[] { 0x00, 0x28 }));
                Assert.False(comm.DiscoverAttributes(3, 1, 0xFFFF));
                Assert.False(comm.WriteAttribute(3, 0x10, new byte[] { 2 }));
                Assert.False(comm.ReadAttribute(3, 0x10));
            }
            finally
            {
                // Runs even when an assertion fails, so MyComm is always released.
                comm.Dispose();
            }
        }
    }
}
