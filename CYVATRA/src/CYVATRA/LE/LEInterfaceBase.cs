/*
 * Keeps one LEConnection per dongle port and spreads devices over them, remembering which
 * connection each device mac was started on. The single instance is made on first use, and making
 * it already opens a connection for every port found. Usb_DeviceUpdate reconciles the connection
 * list with Ports.GetList and raises UsbNotifyHandler; scan results from all connections pass
 * through ScanHandler to the one current subscriber. Start and stop go through the owners map, so
 * the status queries answer only for devices started here.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CYVATRA.LE
{
    /// <summary>
    /// Owns one LEConnection for each dongle port that Ports.GetList gives, and routes every
    /// device to the connection that holds it.
    /// </summary>
    class LEInterfaceBase
    {
        /// <summary>
        /// Set once by Instance and never replaced; Dispose empties it but keeps it.
        /// </summary>
        private static LEInterfaceBase instance;

        private List<LEConnection> connections = new List<LEConnection>();

        /// <summary>
        /// Connection each started device was given, by mac.
        /// </summary>
        private Dictionary<string, LEConnection> owners = new Dictionary<string, LEConnection>();

        /// <summary>
        /// The one scan subscriber; null when no one listens.
        /// </summary>
        private LEInterface.LEInterfaceScanDeviceHandler scanHandler;

        public delegate void UsbNotify();
        public event UsbNotify UsbNotifyHandler;

        public static LEInterfaceBase Instance()
        {
            if (instance == null)
            {
                instance = new LEInterfaceBase();
            }
            return instance;
        }

        private LEInterfaceBase()
        {
            // Runs before instance is assigned, so no UsbNotifyHandler subscriber can exist yet
            // and this first call notifies no one.
            Usb_DeviceUpdate();
        }

        /// <summary>
        /// Opens a connection for every new port, disposes those whose port is gone, then tells
        /// the subscribers.
        /// </summary>
        public void Usb_DeviceUpdate()
        {
            List<LEPort> ports = Ports.GetList();

            // Ports are matched by name. ToList takes a snapshot because connections and owners
            // change inside the loops. Example: connections on A and B with ports now B and C: A
            // is dropped with its macs, B is kept as it is, C gets a new connection.
            foreach (LEConnection c in connections.Where(c => !ports.Any(p => p.name == c.port.name)).ToList())
            {
                foreach (string mac in owners.Where(o => o.Value == c).Select(o => o.Key).ToList())
                {
                    // Forgetting the macs lets a later startAcquisition place those devices on a
                    // connection that still exists.
                    owners.Remove(mac);
                }
                connections.Remove(c);
                c.Dispose();
            }
            foreach (LEPort p in ports)
            {
                if (!connections.Any(c => c.port.name == p.name))
                {
                    // Each connection reports scans to ScanHandler rather than to the subscriber,
                    // so subscribing or unsubscribing later needs no change to the connections.
                    connections.Add(new LEConnection(p, ScanHandler));
                }
            }

            // Raised on every call, even when no port changed.
            if (UsbNotifyHandler != null)
                UsbNotifyHandler();
        }

        private void ScanHandler(String name, int addrType, String mac, int rssi, bool attached, ParseResult parseRes)
        {
            // Read into a local so the null check and the call use the same delegate.
            var handler = scanHandler;
            if (handler != null)
                handler(name, addrType, mac, rssi, attached, parseRes);
        }

        public void scanSubscribe(LEInterface.LEInterfaceScanDeviceHandler handler)
        {
            // Replaces any earlier subscriber; there is only ever one.
            scanHandler = handler;
        }

        public void scanUnsubscribe()
        {
            scanHandler = null;
        }

        public int GetDonglesCount()
        {
            return connections.Count;
        }

        public int GetMaxConnections()
        {
            // Each dongle adds LEComm.MAX_CONNECTIONS, so no dongles give 0.
            return connections.Count * LEComm.MAX_CONNECTIONS;
        }

        public bool HasSlot()
        {
            return connections.Any(c => c.ifc.hasSlot());
        }

        public bool isAdded(String mac)
        {
            return connections.Any(c => c.ifc.isAdded(mac));
        }

        /// <summary>
        /// Reaches only the connections open at the time of the call.
        /// </summary>
        public void setBleParams(DeviceUI.LE.LEParams par)
        {
            foreach (LEConnection c in connections)
                c.ifc.setBleParams(par);
        }

        public void setLeFilter(bool isOn)
        {
            foreach (LEConnection c in connections)
                c.ifc.setLeFilter(isOn);
        }

        /// <summary>
        /// A device keeps the connection it was given; a new one goes to a connection with a free
        /// slot. False when there is none.
        /// </summary>
        public bool startAcquisition(String mac, int addrType, LEInterface.LEInterfaceDataHandler handler, bool isAdvertise)
        {
            // A mac already in owners goes back to its connection even when that one has no free
            // slot; a new mac takes the first connection in list order that has one.
            LEConnection c;
            if (!owners.TryGetValue(mac, out c))
            {
                c = connections.FirstOrDefault(x => x.ifc.hasSlot());
                if (c == null)
                    return false;
                // Recorded before the connection's own start is tried.
                owners[mac] = c;
            }
            return c.ifc.startAcquisition(mac, addrType, handler, isAdvertise);
        }

        public bool stopAcquisition(String mac)
        {
            LEConnection c;
            if (!owners.TryGetValue(mac, out c))
                return false;
            // Removed before the stop call, so a later start may put the device on a different
            // connection.
            owners.Remove(mac);
            return c.ifc.stopAcquisition(mac);
        }

        public bool isConnected(String mac)
        {
            LEConnection c;
            // False, without asking any connection, for a mac never started or already stopped.
            return owners.TryGetValue(mac, out c) && c.ifc.isConnected(mac);
        }

        public bool isConnecting(String mac)
        {
            LEConnection c;
            return owners.TryGetValue(mac, out c) && c.ifc.isConnecting(mac);
        }

        public void Dispose()
        {
            // The instance itself stays; Instance keeps returning it, empty until Usb_DeviceUpdate
            // runs again.
            foreach (LEConnection c in connections)
                c.Dispose();
            connections.Clear();
            owners.Clear();
        }
    }
}
