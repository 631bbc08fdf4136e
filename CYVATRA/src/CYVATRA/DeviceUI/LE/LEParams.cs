using System;
using System.Linq;

namespace CYVATRA.DeviceUI.LE
{
    /// <summary>
    /// Encapsulates an LE central device's scan parameters and connection parameters into one class.
    ///  
    /// Also provides all necessary enum's and defines for BLE connections
    /// </summary>
    public class LEParams
    {
        /// <summary>
        /// Scanning Interval: This is defined as the interval from when the Controller started its 
        /// last LE scan until it begins the subsequent LE scan.
        /// 
        /// Valid Range: 0x0004 to 0x4000 (2.5ms to 10240ms)
        /// </summary>
        public UInt16 scan_interval = 50;

        /// <summary>
        /// Scanning Window: The duration of the LE scan. LE_Scan_Window shall be less than or equal to LE_Scan_Interval.
        /// 
        /// Valid Range: 0x0004 to 0x4000 (2.5ms to 10240ms)
        /// </summary>
        public UInt16 scan_window = 50;

        /// <summary>
        /// Minimum of Connection Interval range. Shall be less than or equal to Conn_Interval_Max.
        /// 
        /// Time = N * 1.25 ms
        /// 
        /// Valid Range: 0x0006 to 0x0C80
        /// </summary>
        public UInt16 conn_interval_min = 0x40;

        /// <summary>
        /// Maximum of Connection Interval range. Shall be in greater than or equal to Conn_Interval_Min.
        /// 
        /// Time = N * 1.25 ms
        /// 
        /// Valid Range: 0x0006 to 0x0C80
        /// </summary>
        public UInt16 conn_interval_max = 0x60;

        /// <summary>
        /// Slave latency for the connection in number of connection events.
        /// 
        /// Valid Range: 0x0000 to 0x01F4
        /// </summary>
        public UInt16 latency;

        /// <summary>
        /// Supervision Timeout for the LE Link.
        /// It shall be a multiple of 10 ms and larger than
        /// (1 + connSlaveLatency) * connInterval * 2.
        /// 
        /// Time = N * 10 ms
        /// 
        /// Valid Range: 0x000A to 0x0C80
        /// </summary>
        public UInt16 timeout = 0x64;

        /// <summary>
        /// The default values pass validate. With timeout 0x64 (1000 ms), latency 0 and
        /// conn_interval_max 0x60 (96 * 1.25 = 120 ms), the required minimum is (1 + 0) * 120 * 2 =
        /// 240 ms, and 1000 is larger than that.
        /// </summary>
        public LEParams()
        {

        }

        /// <summary>
        /// Convenient Constructor to set all parameters at once after instance creation
        /// </summary>
        /// <param name="scan_interval">Scanning Interval: This is defined as the interval from when the Controller started its last LE scan until it begins the subsequent LE scan.Valid Range: 0x0004 to 0x4000 (2.5ms to 10240ms)</param>
        /// <param name="scan_window">Scanning Window: The duration of the LE scan. LE_Scan_Window shall be less than or equal to LE_Scan_Interval.Valid Range: 0x0004 to 0x4000 (2.5ms to 10240ms)</param>
        /// <param name="conn_interval_min">Minimum of Connection Interval range. Shall be less than or equal to Conn_Interval_Max.Time = N * 1.25 ms. Valid Range: 0x0006 to 0x0C80</param>
        /// <param name="conn_interval_max">Maximum of Connection Interval range. Shall be in greater than or equal to Conn_Interval_Min.Time = N * 1.25 ms. Valid Range: 0x0006 to 0x0C80</param>
        /// <param name="timeout">Supervision Timeout for the LE Link.It shall be a multiple of 10 ms and larger than(1 + connSlaveLatency) * connInterval * 2. Time = N * 10 ms Valid Range: 0x000A to 0x0C80</param>
        /// <param name="latency">Slave latency for the connection in number of connection events.Valid Range: 0x0000 to 0x01F4</param>
        public LEParams
            (ushort scan_interval, ushort scan_window, ushort conn_interval_min, ushort conn_interval_max,
            ushort timeout, ushort latency)
        {
            // Values are stored as given without range checks; call validate before using them.
            this.scan_interval = scan_interval;
            this.scan_window = scan_window;
            this.conn_interval_min = conn_interval_min;
            this.conn_interval_max = conn_interval_max;
            this.timeout = timeout;
            this.latency = latency;
        }


        /// <summary>
        /// An equals function with nicer conventions
        /// </summary>
        /// <param name="par">The LEParams you're comparing to this.</param>
        /// <returns>True if all fields are the same. False otherwise.</returns>
        public bool Equals(LEParams par)
        {
            // This overload does not override object.Equals, so it does not change GetHashCode or
            // the == operator. A null par throws NullReferenceException.
            return scan_interval == par.scan_interval && scan_window == par.scan_window && conn_interval_min == par.conn_interval_min && conn_interval_max == par.conn_interval_max && timeout == par.timeout && latency == par.latency;
        }

        /// <summary>
        /// Used to check to see if leParams are within correct ranges.
        /// </summary>
        /// <param name="par">The LEParams to validate.</param>
        /// <returns>VALIDATE_OK if leParams are valid, otherwise the leParams are invalid.</returns>
        public static int validate(LEParams par)
        {
            // Checks run in a fixed order and only the first failure is returned, so a set with
            // several bad values reports just one code. Range checks come before the timeout rule,
            // so that rule only ever sees in-range values. A null par throws
            // NullReferenceException.
            if (par.scan_interval < 0x04 || par.scan_interval > 0x4000)
                return VALIDATE_SCAN_INTERVAL_ERANGE;
            else if (par.scan_window < 0x04 || par.scan_window > 0x4000)
                return VALIDATE_SCAN_WINDOW_ERANGE;
            else if (par.scan_window > par.scan_interval)
                return VALIDATE_SCAN_LIMITS;
            else if (par.conn_interval_min < 0x06 || par.conn_interval_min > 0x0C80)
                return VALIDATE_CONN_INTERVAL_MIN_ERANGE;
            else if (par.conn_interval_max < 0x06 || par.conn_interval_max > 0x0C80)
                return VALIDATE_CONN_INTERVAL_MAX_ERANGE;
            else if (par.conn_interval_min > par.conn_interval_max)
                return VALIDATE_CONN_INTERVAL_LIMITS;
            else if (par.timeout < 0x000A || par.timeout > 0x0C80)
                return VALIDATE_CONN_TIMEOUT_ERANGE;
            else if (par.latency < 0 || par.latency > 500)
                return VALIDATE_CONN_LATENCY_ERANGE;
            else if (par.timeout * 10 <= (1 + par.latency) * par.conn_interval_max * 1.25 * 2)
                return VALIDATE_CONN_PARAMS_ERR;

            // everything is OK!
            return VALIDATE_OK;
        }


        /// <summary>
        /// Codes follow the order of the checks in validate, and only VALIDATE_OK is zero. Callers
        /// may compare against these numbers, so keep existing values when adding codes.
        /// </summary>
        public const int VALIDATE_OK = 0;
        public const int VALIDATE_SCAN_INTERVAL_ERANGE = 1;
        public const int VALIDATE_SCAN_WINDOW_ERANGE = 2;
        public const int VALIDATE_SCAN_LIMITS = 3;
        public const int VALIDATE_CONN_INTERVAL_MIN_ERANGE = 4;
        public const int VALIDATE_CONN_INTERVAL_MAX_ERANGE = 5;
        public const int VALIDATE_CONN_INTERVAL_LIMITS = 6;
        public const int VALIDATE_CONN_TIMEOUT_ERANGE = 7;
        public const int VALIDATE_CONN_LATENCY_ERANGE = 8;
        public const int VALIDATE_CONN_PARAMS_ERR = 9;
    }
}
