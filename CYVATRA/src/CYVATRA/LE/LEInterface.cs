/*
 * Wraps an LEComm instance in a Windows Forms object so that the device-scan results LEComm
 * reports reach subscribers on the form's UI thread. The constructor builds LEComm with a scan
 * callback and subscribes the given device handler; the query and reading methods then forward to
 * LEComm by MAC string. LEConnection pairs an LEPort with such an interface configured from
 * Preferences, and ParseResult carries one parsed reading.
 */
using System;
using System.Windows.Forms;

namespace CYVATRA.LE
{
    public sealed class LEInterface : Form, IDisposable
    {
        LEComm leComm;

        String port = "";

        public bool passiveMode { get; set; }

        public delegate void LEInterfaceScanHandler(uint progress);
        public delegate void LEInterfaceDataHandler(String mac, ParseResult res);

        public delegate void LEInterfaceScanDeviceHandler(String name, int addrType, String mac, int rssi, bool attached, ParseResult parseRes);

        public event LEInterfaceScanDeviceHandler LEInterfaceScanDevice;

        public LEInterface(String portName, DeviceUI.LE.LEParams par, LEInterfaceScanDeviceHandler devHdl, bool isUart, bool filter) {
            port = portName;
            bool active = false;

            if (devHdl != null) {
                LEInterfaceScanDevice += devHdl;
                active = true;
            }

            // passiveMode is an auto-property that still holds false while the constructor runs,
            // because object initializers run afterwards, so LEComm receives true here. active is
            // true only when devHdl was supplied.
            leComm = new LEComm(!this.passiveMode, port, LE_ScanHandler, active, par, isUart, filter);
        }

        /// <summary>
        /// Because IDisposable is listed again on this class, calls through the interface, such as
        /// a using block, reach this method rather than the inherited Component.Dispose. If
        /// LEComm.Dispose throws IOException, leComm stays set. After a successful call, leComm is
        /// null and the methods that use it throw NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            try
            {
                leComm.Dispose();
                leComm = null;
            }
            catch (System.IO.IOException)
            {
                /* Ошибка при закрытии */
            }
        }

        public bool isRunningScan()
        {
            return leComm.LEComm_IsScanning();
        }

        public bool isConnected(String mac)
        {
            return leComm.LEComm_DeviceState(mac) == LEDevice.STATE_LISTENING_MEASUREMENTS;
        }

        public bool isAdded(String mac)
        {
            return leComm.LEComm_IsAdded(mac);
        }

        public bool isConnecting(String mac)
        {
            // Relies on the numeric order of the device states: a device counts as connecting
            // while its state is strictly above STATE_STANDBY and below
            // STATE_LISTENING_MEASUREMENTS.
            return leComm.LEComm_DeviceState(mac) > LEDevice.STATE_STANDBY && leComm.LEComm_DeviceState(mac) < LEDevice.STATE_LISTENING_MEASUREMENTS;
        }

        public bool setBleParams(DeviceUI.LE.LEParams par)
        {
            return leComm.LECommSetBleParams(par);
        }

        public bool setLeFilter(bool isOn)
        {
            return leComm.LECommSetFilterMode(isOn);
        }

        /* --------------------------------*/
        public bool startDeviceScan(LEInterfaceScanDeviceHandler devHdl = null)
        {
            return false;
        }

        public bool stopDeviceScan()
        {
            return false;
        }

        public bool hasSlot()
        {
            return leComm.LEComm_HasSlot();
        }

        public uint attachedDevices()
        {
            return leComm.LEComm_attachedDevices();
        }

        public bool startAcquisition(String mac, int addrType, LEInterfaceDataHandler newDataHandler, bool isAdvertise)
        {
            leComm.LEComm_StartReading(mac, addrType, newDataHandler, isAdvertise);
            return true;
        }

        public bool stopAcquisition(String mac)
        {
            leComm.LEComm_StopReading(mac);
            return true;
        }
        /*--------------------------------------- */
        private void ThreadSafeDelegate(MethodInvoker method)
        {
            // From a worker thread, the call is queued with BeginInvoke and this method returns
            // without waiting; on the UI thread, it runs at once.
            if (InvokeRequired) {
                BeginInvoke(method);
                return;
            }
            method();
        }

        /*--------------------------------------- */
        private void LE_ScanHandler(Byte[] addr, Byte addrType, String name, int rssi, bool attached, ParseResult parseRes)
        {
            ThreadSafeDelegate(delegate
            {
                // The subscriber check runs inside the queued delegate, so it sees the
                // subscriptions as they are when the delegate executes.
                if (LEInterfaceScanDevice != null) {
                    LEInterfaceScanDevice(name, addrType, LEDevice.macToStr(addr), rssi, attached, parseRes);
                }
            });
        }
    }

    class LEConnection
    {
        public LEInterface ifc { get; private set; }

        public LEPort port { get; private set; }

        public LEConnection(LEPort _port, LEInterface.LEInterfaceScanDeviceHandler hdlr)
        {
            port = _port;
            // The BLE parameters and filter flag are read from Preferences once, when the
            // connection is built.
            ifc = new LEInterface(_port.name, Preferences.Instance.GetLeParams(), hdlr, port.isUart, Preferences.Instance.getLeFilter());
        }

        public void Dispose()
        {
            ifc.stopDeviceScan();
            ifc.Dispose();
        }
    }

    public class ParseResult
    {
        public UInt32 family;
        public UInt32 type;
        public double measurement;
        public byte seriesCnt;   /* Measurement array length */
        public bool fButtonPressed; /* Discard measurement for BC-06 device which is only series */
        public bool fInches;        /* Var for indicating that device work in inch mode */

        /// <summary>
        /// seriesCnt is not set by this constructor and stays 0 until assigned.
        /// </summary>
        public ParseResult(UInt32 family, UInt32 type, bool fButtonPressed, bool fInches, double measurement)
        {
            this.family = family;
            this.type = type;
            this.fButtonPressed = fButtonPressed;
            this.fInches = fInches;
            this.measurement = measurement;
        }
    };
}
