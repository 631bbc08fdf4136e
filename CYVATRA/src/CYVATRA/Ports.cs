using CYVATRA.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace CYVATRA
{
    /// <summary>
    /// Builds the list of serial ports to talk to, either from the user's own list or by querying
    /// WMI for matching USB devices.
    /// </summary>
    class Ports
    {

        /// <summary>
        /// Never returns null. On a WMI failure it returns an empty list instead of throwing.
        /// </summary>
        public static List<LEPort> GetList()
        {
            List<LEPort> list = new List<LEPort>();
            // false means manual mode, where only the saved user list is used and nothing is
            // detected.
            if (Preferences.Instance.getPortMode() == false)
            {
                foreach (var val in Preferences.Instance.getPortList())
                {
                    // The saved list is split on ';' without empty entries, for example
                    // "COM3;COM5;" gives "COM3" and "COM5". This prefix check drops any non-port
                    // text.
                    if (val.StartsWith("COM"))
                    {
                        // In manual mode the port name also serves as the path, and the port is
                        // never marked as UART.
                        list.Add(new LEPort(val, val, false));
                    }
                }
            }
            else
            {
                try
                {
                    // MSSerial_PortName in root\WMI lists serial ports together with their PnP
                    // instance names.
                    using var searcher = new ManagementObjectSearcher(@"root\WMI", "SELECT * FROM MSSerial_PortName");
                    using var queryResults = searcher.Get();
                    foreach (ManagementObject queryObj in queryResults)
                    {

                        bool isUart = queryObj["InstanceName"].ToString().Contains("USB\\VID_10C4&PID_EA60");
                        // Only the dongle's own VID/PID and the UART bridge's are kept. Every
                        // other serial port is ignored.
                        if (queryObj["InstanceName"].ToString().Contains("USB\\VID_2458&PID_0001") || isUart)
                        {
                            // Inactive entries, such as unplugged devices that are still
                            // registered, are skipped.
                            if ((bool)queryObj["Active"] == true)
                            {
                                list.Add(new LEPort(queryObj["PortName"].ToString(), queryObj["InstanceName"].ToString(), isUart));
                            }
                        }
                    }
                }
                catch (ManagementException)
                {
                }
                catch (NotImplementedException)
                {
                    // Mono has no WMI: no port is detected.
                }
            }
            // A WMI failure leaves the list with whatever was collected before the error.
            return list;
        }
    }



    /// <summary>
    /// Immutable from outside. Values are set once in the constructor.
    /// </summary>
    class LEPort
    {
        public string name { get; protected set; }
        public string path { get; protected set; }
        public bool isUart { get; protected set; }

        public LEPort(string _name, string _path, bool _isUart)
        {
            name = _name;
            path = _path;
            isUart = _isUart;
        }
    }

}
