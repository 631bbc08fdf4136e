/*
 * Drives the Bluetooth LE layer without hardware. A manual port list makes LEInterfaceBase create
 * connections, and reflection then reaches a connection's LEComm and its MyComm. Feed pushes
 * hand-built packets byte by byte through BGLib and then passes the queued events to LEComm's
 * private handler. Packet and Bytes build the frames, while ScanResponse and TiValue build the
 * payloads for a scan result and for a measured value. All tests share the LEInterfaceBase
 * singleton and the stored settings, so the class records the port list and known devices at
 * construction, and Dispose restores them and rebuilds the connections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Bluegiga;
using CYVATRA.DeviceUI;
using CYVATRA.DeviceUI.LE.Comm;
using CYVATRA.LE;
using Xunit;

namespace CYVATRA.Tests
{
    /// <summary>
    /// The dongle cannot run here: BGAPI bytes go into the BGLib of a connection's MyComm, and
    /// the events it queues are handed to LEComm as its worker thread would.
    /// </summary>
    public class LETests : IDisposable
    {
        /// <summary>
        /// The address bytes are reported in reverse, so {1, 2, 3, 4, 5, 6} comes back as the Mac
        /// string below, last byte first.
        /// </summary>
        static readonly byte[] Addr = { 1, 2, 3, 4, 5, 6 };
        const string Mac = "06:05:04:03:02:01";
        /// <summary>
        /// These values are read per test, because xUnit makes a new instance of the class for each
        /// test and disposes it afterwards.
        /// </summary>
        readonly string portList = Settings.Settings.Default.portList;
        readonly string known = Settings.Settings.Default.knowndeviceList;

        public void Dispose()
        {
            Settings.Settings.Default.portList = portList;
            Settings.Settings.Default.knowndeviceList = known;
            Settings.Settings.Default.Save();
            // Running the update after the restore makes the singleton's connections match the
            // restored port list again.
            LEInterfaceBase.Instance().Usb_DeviceUpdate();
        }

        static object Field(object o, string name)
        {
            // Only instance fields are searched. A wrong name makes GetField return null, and the
            // GetValue call then throws.
            return o.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static byte[] Packet(byte type, byte cls, byte cmd, params byte[] payload)
        {
            // The frame is message type, payload length, class, command, then the payload; for
            // example, Packet(0, 4, 1, ok) yields {0, 2, 4, 1, 0, 0}. The length is cast to a
            // byte, so a payload over 255 bytes would wrap it.
            return new byte[] { type, (byte)payload.Length, cls, cmd }.Concat(payload).ToArray();
        }

        static byte[] Bytes(params object[] parts)
        {
            // Byte arrays are spliced in whole, and every other part goes through Convert.ToByte,
            // which throws OverflowException above 255; for example, Bytes(0, ok) yields {0, 0,
            // 0}.
            return parts.SelectMany(p => p is byte[] a ? a : new[] { Convert.ToByte(p) }).ToArray();
        }

        /// <summary>
        /// Opens the manual port list and returns the LEComm of the first connection once its
        /// MyComm has subscribed to BGLib.
        /// </summary>
        static object OpenComm(string ports)
        {
            // A fresh connection, made on this thread.
            Preferences.Instance.setPortList(new List<string>());
            // Clearing the list first drops any connection a previous test left behind, so
            // connections[0] below is the new one.
            LEInterfaceBase.Instance().Usb_DeviceUpdate();
            Preferences.Instance.setPortList(ports.Split(';').ToList());
            LEInterfaceBase.Instance().Usb_DeviceUpdate();
            var connection = ((System.Collections.IList)Field(LEInterfaceBase.Instance(), "connections"))[0];
            object leComm = Field(connection.GetType().GetProperty("ifc").GetValue(connection), "leComm");
            while (Field(leComm, "_comm") == null) Thread.Sleep(10);
            Thread.Sleep(300);
            return leComm;
        }

        static void Feed(object leComm, params byte[][] packets)
        {
            var comm = (MyComm)Field(leComm, "_comm");
            var bglib = (BGLib)Field(comm, "bglib");
            // All bytes are parsed before any event is handled, so a response placed before an
            // event in the same call is already parsed when that event's handler runs.
            foreach (byte b in packets.SelectMany(p => p))
                bglib.Parse(b);
            MethodInfo process = leComm.GetType().GetMethod("process_ble_event", BindingFlags.NonPublic | BindingFlags.Instance);
            // Each queued event goes to the private process_ble_event in queue order, as the
            // worker thread would pass it.
            foreach (object evt in comm.GetAndCleanNewEvents())
                process.Invoke(leComm, new[] { evt });
        }

        static byte[] ScanResponse(string name, byte[] mfg)
        {
            // An advertising record is a length byte that counts the type byte plus the data, then
            // the type, then the data; for example, "OTHER" gives {6, 9, 'O', 'T', 'H', 'E', 'R'}.
            byte[] nameRec = Bytes((byte)(name.Length + 1), 9, Encoding.ASCII.GetBytes(name));
            // With manufacturer data, a second record of type 0xFF follows; the six bytes used
            // below give it length byte 7.
            byte[] adv = mfg == null ? nameRec : Bytes(nameRec, (byte)(mfg.Length + 1), 0xFF, mfg);
            // The total length of the advertising block goes just before the block, after the
            // fixed fields and the address Addr.
            return Packet(0x80, 6, 0, Bytes(0xC4, 0, Addr, 0, 0, (byte)adv.Length, adv));
        }

        [Fact]
        public void ManualPortListOpensOneConnectionPerComPort()
        {
            Preferences.Instance.setPortList(new List<string> { "COM7", "COM8", "ttyS1" });
            LEInterfaceBase.Instance().Usb_DeviceUpdate();
            // "ttyS1" is not a COM name and opens no connection, so three entries give two
            // dongles.
            Assert.Equal(2, LEInterfaceBase.Instance().GetDonglesCount());
            // Capacity grows with the dongles, each adding LEComm.MAX_CONNECTIONS.
            Assert.Equal(2 * LEComm.MAX_CONNECTIONS, LEInterfaceBase.Instance().GetMaxConnections());

            Preferences.Instance.setPortList(new List<string>());
            LEInterfaceBase.Instance().Usb_DeviceUpdate();
            Assert.Equal(0, LEInterfaceBase.Instance().GetDonglesCount());
        }

        [Fact]
        public void EmptyScanAreaShowsItsProgressBarOnlyWhileNoDongleIsListed()
        {
            using (var form = new MainForm())
            {
                Control scan = form.Controls.Find("scanPanel1", true)[0];
                // The timer handler is called directly, so the test never waits for the timer to
                // fire.
                MethodInfo tick = scan.GetType().GetMethod("timer1_Tick", BindingFlags.NonPublic | BindingFlags.Instance);
                Preferences.Instance.setPortList(new List<string> { "COM7" });
                LEInterfaceBase.Instance().Usb_DeviceUpdate();
                tick.Invoke(scan, new object[] { null, EventArgs.Empty });
                // With one dongle listed the progress bar is gone; with none listed it is shown
                // again.
                Assert.Empty(scan.Controls.Find("progressBar1", true));

                Preferences.Instance.setPortList(new List<string>());
                LEInterfaceBase.Instance().Usb_DeviceUpdate();
                tick.Invoke(scan, new object[] { null, EventArgs.Empty });
                Assert.Single(scan.Controls.Find("progressBar1", true));
            }
        }

        [Fact]
        public void ScanPanelDisposedWithItsFormStopsTakingScanResults()
        {
            var form = new MainForm();
            ((ScanPanel)form.Controls.Find("scanPanel1", true)[0]).SetParent(form);
            Assert.NotNull(Field(LEInterfaceBase.Instance(), "scanHandler"));
            form.Dispose();
            // Disposing the form clears the handler, so scan results no longer reach the disposed
            // panel.
            Assert.Null(Field(LEInterfaceBase.Instance(), "scanHandler"));
        }

        [Fact]
        public void ScanResponseReachesTheScanSubscriberAndTheNameFilterDropsForeignDevices()
        {
            // With the filter on, only devices carrying the manufacturer marker below are passed
            // on; finally turns the filter off again.
            Preferences.Instance.setLeFilter(true);
            object leComm = OpenComm("COM7");
            var seen = new List<Tuple<string, string, ParseResult>>();
            // The subscriber records the name, MAC and parsed result and ignores the other
            // arguments.
            LEInterfaceBase.Instance().scanSubscribe((name, addrType, mac, rssi, attached, res) => seen.Add(Tuple.Create(name, mac, res)));
            try
            {
                Feed(leComm, ScanResponse("OTHER", null));
                // A device with a name but no manufacturer data is dropped by the filter.
                Assert.Empty(seen);

                // Manufacturer data "RCIM" + family 3 + type 0xAA marks one of ours.
                Feed(leComm, ScanResponse("SYLEDOR", new byte[] { 0x52, 0x43, 0x49, 0x4D, 3, 0xAA }));
                var result = Assert.Single(seen);
                Assert.Equal("SYLEDOR", result.Item1);
                Assert.Equal(Mac, result.Item2);
                Assert.Equal(3u, result.Item3.family);
                // Family and type come from the two bytes that follow the marker.
                Assert.Equal(0xAAu, result.Item3.type);
            }
            finally
            {
                LEInterfaceBase.Instance().scanUnsubscribe();
                Preferences.Instance.setLeFilter(false);
            }
        }

        static byte[] TiValue(byte flags, string digits)
        {
            // The digits go last, after their own length byte, so "12,345" is read as six
            // characters and the comma stays part of the number.
            return Bytes(0x1E, 0x2C, flags, 2, 0, 0, 0, (byte)digits.Length, Encoding.ASCII.GetBytes(digits));
        }

        [Fact]
        public void AttributeValueIsRecordedByTheControlOnTheReleaseEdge()
        {
            object leComm = OpenComm("COM7");
            var form = new MainForm();
            // Creating the control for this MAC queues a connect command on the LEComm opened
            // above.
            var control = new LEControl(new DeviceDb.DeviceType(255, Mac, 0, new DeviceDb.ChannelParams(true)), form);
            try
            {
                // The worker thread would take the connect command off the queue.
                var queue = (Queue<LECommand>)Field(leComm, "_queue");
                LECommand cmd = queue.Dequeue();
                // ScheduleReading takes the command's fields in the order arg0, arg3, arg1, arg2,
                // not in field-name order.
                leComm.GetType().GetMethod("ScheduleReading", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(leComm, new[] { cmd.arg0, cmd.arg3, cmd.arg1, cmd.arg2 });

                byte[] tiService = { 0, 0, 0, 0, 0, 0, 0, 0xb0, 0, 0x40, 0x51, 0x04, 0x10, 0xAA, 0, 0xF0 };
                byte[] tiData = { 0, 0, 0, 0, 0, 0, 0, 0xb0, 0, 0x40, 0x51, 0x04, 0x11, 0xAA, 0, 0xF0 };
                byte[] ok = { 0, 0 };
                // Each response comes before the event whose handling waits for it.
                Feed(leComm, Packet(0, 4, 1, Bytes(0, ok)), Packet(0x80, 3, 0, Bytes(0, 5, Addr, 0, 0x40, 0, 0x64, 0, 0, 0, 0)));
                Feed(leComm, Packet(0x80, 4, 2, Bytes(0, 1, 0, 0x20, 0, 16, tiService)), Packet(0, 4, 3, Bytes(0, ok)), Packet(0x80, 4, 1, Bytes(0, ok, 0, 0)));
                Feed(leComm, Packet(0x80, 4, 4, Bytes(0, 0x10, 0, 16, tiData)), Packet(0x80, 4, 4, Bytes(0, 0x11, 0, 2, 0x02, 0x29)));
                Feed(leComm, Packet(0, 4, 5, Bytes(0, ok)), Packet(0x80, 4, 1, Bytes(0, ok, 0, 0)), Packet(0x80, 4, 1, Bytes(0, ok, 0, 0)));
                Assert.Equal(LEDevice.STATE_LISTENING_MEASUREMENTS, ((List<LEDevice>)Field(leComm, "_connectedDevices"))[0].connectionState);

                // Millimetres (flag 1). Button held (flag 2): shown, not recorded; released: recorded.
                byte[] valueEvent(byte flags) => Packet(0x80, 4, 5, Bytes(0, 0x10, 0, 1, (byte)14, TiValue(flags, "12,345")));
                Feed(leComm, valueEvent(3));
                // The held reading (flags 3) is not recorded, so ReturnData is still null.
                Assert.Null(control.ReturnData());
                Feed(leComm, valueEvent(1));
                var data = control.ReturnData().data;
                // Only one item is stored, because the earlier held value was never recorded;
                // "12,345" becomes 12.345.
                Assert.Equal(12.345, Assert.Single(data).valDouble());
                Assert.Equal("mm", data[0].unit);
            }
            finally
            {
                // The control is disposed before its form; both run even if an assert failed.
                control.DisposeControl();
                form.Dispose();
            }
        }
    }
}
