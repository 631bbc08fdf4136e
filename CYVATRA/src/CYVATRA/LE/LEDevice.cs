/*
 * Represents one Bluetooth LE measuring device: its address, a connection state machine with
 * timestamps, the GATT handles found on it, and the parser that turns its raw bytes into readings.
 * A device is built from a byte address or a MAC string. Callers then move it through states with
 * connectionStarted, connectionFailed, invalidateConnection and setState, and poll isConnTimeout
 * and isFailTimeout against the stored stamps. processService must run before processAttribute,
 * because the service match sets interfaceType and the parser, and processAttribute only looks for
 * the characteristic UUIDs of that interface. Incoming bytes go through processData or
 * processDataAdv, and NotifyData turns the parsed result into a triggered measurement raised
 * through LEInterfaceDataArrived, keyed by Mac.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Drawing;
using System.Timers;
using CYVATRA.LE.Parser;


namespace CYVATRA.LE
{
    /// <summary>
    /// Equality is by the Mac string only, so two instances with the same address count as the same
    /// device regardless of state or handles.
    /// </summary>
    class LEDevice:IEquatable<LEDevice>
    {
        /// <summary>
        /// Selects the parser that SetInterface creates. The interfaceType field starts at
        /// DEVICE_TYPE_UNKNOWN, which has no parser.
        /// </summary>
        public enum DeviceType
        {
            DEVICE_TYPE_UNKNOWN,
            DEVICE_TYPE_TI_GENERIC,
            DEVICE_TYPE_SHCC_TV
        }
        /// <summary>
        /// Family code 3 gets its own precision, image and localized name in the static helpers
        /// below.
        /// </summary>
        public const uint DEVICE_FAMILY_MICROMETER = 3;
        /// <summary>
        /// Type code that getDevicePrecision checks together with the micrometer family.
        /// </summary>
        public const uint STM32_INTELLIGENT = 0xAA;
        /// <summary>
        /// Both timeouts are in the units of Utils.getTimestamp, compared against the stored start
        /// and failure stamps.
        /// </summary>
        const int TIME_TO_CONNECT = 4000; //4 sec
        const int TIME_TO_WAIT_RECONNECT = 2000; //2 sec

        /// <summary>
        /// Marks a device with no connection handle. connectionStarted refuses to replace any other
        /// value.
        /// </summary>
        public const byte HANDLE_INVALID = 0xFF;

        /// <summary>
        /// connectionStarted sets state 2, connectionFailed sets 7 and invalidateConnection sets 1.
        /// Every other state is set by callers through setState.
        /// </summary>
        public const UInt16 STATE_STANDBY = 0;
        public const UInt16 STATE_NEED_CONNECT = 1;
        public const UInt16 STATE_CONNECTING = 2;
        public const UInt16 STATE_FINDING_SERVICES = 3;
        public const UInt16 STATE_FINDING_ATTRIBUTES = 4;
        public const UInt16 STATE_ENABLE_DATA = 5;
        public const UInt16 STATE_LISTENING_MEASUREMENTS = 6;
        public const UInt16 STATE_CONNECTION_FAIL = 7;
        public const UInt16 STATE_ADV_MODE = 8;
        public const UInt16 STATE_INCOMPATIBLE = 9;

        // A state nothing sets; LEComm leaves devices in it alone.
        public const UInt16 STATE_INACTIVE = 10;
        // BGAPI connection status flags: connected (0x01) | completed (0x04).
        public const byte CONNFLAG_STARTED = 0x05;

        /// <summary>
        /// Both constructors create this timer, but this class neither configures nor starts it.
        /// </summary>
        public Timer timer;
        /// <summary>
        /// Chooses the advertising path: the parser is picked at construction, every report counts
        /// as a trigger, and repeated series counters are dropped in NotifyData.
        /// </summary>
        public bool isAdvertise;
        /// <summary>
        /// connectionFailed(true) sets this and invalidateConnection clears it. A plain
        /// connectionFailed() leaves it as it was.
        /// </summary>
        public bool waitingAdv;
        public bool bootToAdvertise;
        public long lastDataRequest;

        /// <summary>
        /// Stamps from Utils.getTimestamp read by the two timeout checks. invalidateConnection
        /// resets both to 0.
        /// </summary>
        public long tsConnectionStarted;
        public long tsConnectionFailed;

        public ushort chrHandle;
        /// <summary>
        /// NotifyData raises this with Mac and the parsed result. ClearDataCallback drops every
        /// subscriber at once.
        /// </summary>
        public event LEInterface.LEInterfaceDataHandler LEInterfaceDataArrived;

        DeviceType interfaceType;
        CYVATRA.LE.Parser.ParserBase dataParser;

        /// <summary>
        /// Six address bytes stored least significant first, so addr[5] is printed first in Mac.
        /// </summary>
        public byte[] addr
        {
            get; set;
        }
        public byte type
        {
            get; set;
        }

        /// <summary>
        /// The key used by Equals, ByAddr and ByAddrStr.
        /// </summary>
        public string Mac
        {
            get; set;
        }
        /// <summary>
        /// Matching depends only on the MAC text built from addr. addrType plays no part in the
        /// comparison.
        /// </summary>
        public static Predicate<LEDevice> ByAddr(byte[] addr, byte addrType)
        {
            
            Predicate<LEDevice> predicate = delegate(LEDevice dev)
            {
                // Builds the MAC with the last byte first, e.g. bytes
                // {0x01,0x02,0x03,0x04,0x05,0x06} give "06:05:04:03:02:01"; addr must hold at
                // least six bytes.
                string chkMac = addr[5].ToString("X2")
                 + ":" + addr[4].ToString("X2")
                 + ":" + addr[3].ToString("X2")
                 + ":" + addr[2].ToString("X2")
                 + ":" + addr[1].ToString("X2")
                 + ":" + addr[0].ToString("X2");

                // The comparison is ordinal and case-sensitive, and the text above is uppercase
                // hex. So it matches devices whose Mac came from macToStr or was given in
                // uppercase to the string constructor.
                return dev.Mac.Equals(chkMac);
            };

            return predicate;
        }

        /// <summary>
        /// The setter is private, so state changes only through setState and the connection methods
        /// of this class.
        /// </summary>
        public UInt16 connectionState{
        get;
        private set; 
        }

        /// <summary>
        /// Attribute handle range recorded by processService when a known service UUID matches. 0
        /// means no service found yet.
        /// </summary>
        public UInt16 att_handlesearch_start
        {
            get;
            private set;
        }
        public UInt16 att_handlesearch_end
        {
            get;
            private set;
        }
        /// <summary>
        /// Filled by processAttribute. 0 means not found, and the CCC handle is only accepted once
        /// this is nonzero.
        /// </summary>
        public UInt16 att_handle_measurement
        {
            get;
            private set;
        }
        public UInt16 att_handle_measurement_ccc
        {
            get;
            private set;
        }
        public UInt16 att_handle_settings
        {
            get;
            private set;
        }

        public bool isConnecting()
        {
            // True for states 2 through 5: connecting, finding services, finding attributes,
            // enabling data; listening (6) and above do not count.
            return ( this.connectionState >= STATE_CONNECTING && this.connectionState < STATE_LISTENING_MEASUREMENTS);
        }

        /// <summary>
        /// Example: started at 10000 and now 14500 gives 4500 &gt; 4000, so this is true. After
        /// invalidateConnection the stamp is 0, so the elapsed time is simply the current
        /// timestamp.
        /// </summary>
        public bool isConnTimeout()
        {
            return ((Utils.getTimestamp() - this.tsConnectionStarted) > TIME_TO_CONNECT);
        }

        /// <summary>
        /// After invalidateConnection tsConnectionFailed is 0, so this returns true as soon as the
        /// timestamp exceeds 2000, with no wait.
        /// </summary>
        public bool isFailTimeout()
        {
        return ((Utils.getTimestamp() - this.tsConnectionFailed) > TIME_TO_WAIT_RECONNECT);
        }

        public void invalidateConnection()
        {
            // Resetting the handle to HANDLE_INVALID is what allows the next connectionStarted
            // call to proceed without throwing.
            this.connectionHdl= HANDLE_INVALID;
            this.connectionState = STATE_NEED_CONNECT;
            this.tsConnectionStarted = 0;
            this.tsConnectionFailed = 0;
            this.waitingAdv = false;
        }

        /// <summary>
        /// The log call only runs on an actual change, and DebugWriteLine has an empty body.
        /// Setting the same state again is a no-op apart from the assignment.
        /// </summary>
        public void setState(UInt16 newState)
        {
            if (connectionState != newState)
            {
                DebugWriteLine("State change " + connectionState.ToString() + "->" + newState.ToString());
            }

            connectionState = newState;
        }

        void DebugWriteLine(string str)
        {

        }

        /// <summary>
        /// Must follow invalidateConnection, or start from a fresh object whose handle is
        /// HANDLE_INVALID.
        /// </summary>
        public void connectionStarted(byte handle)
        {          
            this.connectionState = STATE_CONNECTING;
            this.tsConnectionStarted = Utils.getTimestamp();

            // A second connectionStarted without invalidateConnection throws, but state and start
            // time have already been overwritten by then.
            if (this.connectionHdl != LEDevice.HANDLE_INVALID)
            {
                throw new Exception();
            }
             this.connectionHdl = handle;
        }
        /// <summary>
        /// Records the failure time that isFailTimeout measures from. The handle is left as it was,
        /// so invalidateConnection is still needed before the next connectionStarted.
        /// </summary>
        public void connectionFailed(bool waitingAdv = false)
        {
            this.connectionState = STATE_CONNECTION_FAIL;
            this.tsConnectionFailed = Utils.getTimestamp();
            if (waitingAdv)
            {
                this.waitingAdv = true;
            }
        }

        /// <summary>
        /// Removes every subscriber, so later NotifyData calls still update button and series state
        /// but deliver nothing.
        /// </summary>
        public void ClearDataCallback()
        {
            this.LEInterfaceDataArrived = null;
        }

        /// <summary>
        /// Exact, case-sensitive string equality against the stored Mac.
        /// </summary>
        public static Predicate<LEDevice> ByAddrStr(string mac)
        {
            Predicate<LEDevice> predicate = delegate(LEDevice dev)
            {
                return dev.Mac.Equals(mac);
            };

            return predicate;
        }

        /// <summary>
        /// Matches the handle stored by connectionStarted. The byte argument is widened to short
        /// for the comparison.
        /// </summary>
        public static Predicate<LEDevice> ByConn(byte connHdl)
        {
            Predicate<LEDevice> predicate = delegate(LEDevice dev)
            {
                return dev.connectionHdl == connHdl;
            };

            return predicate;
        }

        /// <summary>
        /// Stored as short so HANDLE_INVALID (0xFF) stays distinct from a real byte handle compared
        /// in ByConn.
        /// </summary>
        public short connectionHdl = LEDevice.HANDLE_INVALID;

        /// <summary>
        /// The array is kept by reference. Mac is computed once here, so later changes to the
        /// caller's array alter addr but not Mac.
        /// </summary>
        public LEDevice(byte[] _addr, byte _addrType, bool _isAdvertise)
        {
            this.isAdvertise = _isAdvertise;
            this.timer = new Timer();


            this.addr = _addr;
            this.type = _addrType;
            this.Mac = macToStr(this.addr); 
            this.att_handlesearch_start = 0;
            this.att_handlesearch_end = 0;
            this.att_handle_measurement = 0;
            this.att_handle_measurement_ccc = 0;
            this.att_handle_settings = 0;
            
        }
        /// <summary>
        /// Needs at least six bytes and ignores any beyond the sixth. Output is uppercase, two
        /// digits per byte, last byte first.
        /// </summary>
        public static string macToStr(byte[] addr)
        {
            return  addr[5].ToString("X2")
                 + ":" + addr[4].ToString("X2")
                 + ":" + addr[3].ToString("X2")
                 + ":" + addr[2].ToString("X2")
                 + ":" + addr[1].ToString("X2")
                 + ":" + addr[0].ToString("X2");
        }

        /// <summary>
        /// Only this constructor selects a parser for advertising devices; the byte-array
        /// constructor leaves the parser null until processService finds a service.
        /// </summary>
        public LEDevice(string _mac, byte addrType, bool _isAdvertise)
        {
            this.isAdvertise = _isAdvertise;
            this.timer = new Timer();
            

            // parseMac keeps only the hex digits, so "aa:bb:cc:dd:ee:ff" and "AABBCCDDEEFF" give
            // the same addr. Mac still keeps the text as passed.
            this.addr = parseMac(_mac);
            this.type = addrType;
            this.Mac = _mac;
            this.att_handlesearch_start = 0;
            this.att_handlesearch_end = 0;
            this.att_handle_measurement = 0;
            this.att_handle_measurement_ccc = 0;
            this.att_handle_settings = 0;


            if (isAdvertise)
            {
                this.SetInterface(DeviceType.DEVICE_TYPE_TI_GENERIC);
            }
        }

        /// <summary>
        /// For both known types a new parser is created even when the interface is unchanged, so
        /// any state held by the previous parser is discarded.
        /// </summary>
        void SetInterface(DeviceType ifc)
        {
            // Drops the old parser when the interface changes; for DEVICE_TYPE_UNKNOWN no new
            // parser is created, so processData then returns null.
            if ((ifc != this.interfaceType))
            {
                this.dataParser = null;
            }
            this.interfaceType = ifc;

            if ( this.interfaceType == DeviceType.DEVICE_TYPE_TI_GENERIC)
            {
                this.dataParser = new ParserTiProtocol();
            }else if ( this.interfaceType == DeviceType.DEVICE_TYPE_SHCC_TV)
            {
                this.dataParser = new ParserShccTv();
            }


        }

        /// <summary>
        /// Returns false and leaves the handle range and interface untouched when neither service
        /// UUID matches. A later match overwrites an earlier one.
        /// </summary>
        public bool processService(byte[] uuid, ushort start, ushort end)
        {
            bool found = false;

            // Service UUIDs are compared byte for byte in the order the stack delivers them; a
            // match records the attribute handle range to search.
            if (uuid.SequenceEqual(new byte[] { 0, 0, 0, 0,
                                                0, 0, 0, 0xb0,
                                                0, 0x40, 0x51, 0x04,
                                                0x10, 0xAA, 0, 0xF0 }))
            {
                this.att_handlesearch_start = start;
                this.att_handlesearch_end = end;
                this.SetInterface(DeviceType.DEVICE_TYPE_TI_GENERIC);
                found = true;
            }else if (uuid.SequenceEqual(new byte[] { 0x44, 0xBF, 0x7D, 0x9D,
                                                      0xA9, 0xE2, 0x3C, 0xB1,
                                                      0xB4, 0x41, 0x39, 0xCA,
                                                      0xEF, 0xCD, 0x3C, 0x84 }))
            {                
                this.att_handlesearch_start = start;
                this.att_handlesearch_end = end;
                this.SetInterface(DeviceType.DEVICE_TYPE_SHCC_TV);
                found = true;
            }

            return found;
        }
        
        /// <summary>
        /// Which UUIDs count depends on interfaceType. With DEVICE_TYPE_UNKNOWN nothing matches and
        /// the result is always false.
        /// </summary>
        public bool processAttribute(byte[] uuid, ushort chrhandle)
        {
            bool found = false;

            if (interfaceType == DeviceType.DEVICE_TYPE_TI_GENERIC)
            {
                if (uuid.SequenceEqual(new byte[] { 0, 0, 0, 0,
                                                    0, 0, 0, 0xb0,
                                                    0, 0x40, 0x51, 0x04,
                                                    0x11, 0xAA, 0, 0xF0 }))
                {
                    // A repeated match overwrites the stored handle, so the last matching
                    // characteristic wins.
                    this.att_handle_measurement = chrhandle;
                    found = true;
                }
                else if (uuid.SequenceEqual(new byte[] { 0x02, 0x29 }) && this.att_handle_measurement > 0)
                {
                    this.att_handle_measurement_ccc = chrhandle;
                    found = true;
                }
                else if (uuid.SequenceEqual(new byte[] { 0, 0, 0, 0,
                                                         0, 0, 0, 0xb0,
                                                         0, 0x40, 0x51, 0x04,
                                                         0x12, 0xAA, 0, 0xF0 }))
                {
                    this.att_handle_settings = chrhandle;
                    found = true;
                }
            }
            else if (interfaceType == DeviceType.DEVICE_TYPE_SHCC_TV)
            {
                // This interface records no settings handle, so att_handle_settings stays 0.
                if (uuid.SequenceEqual(new byte[] { 0x78, 0xfe, 0xde, 0x05,
                                                    0x1d, 0x3e, 0x12, 0xb5,
                                                    0xe6, 0x11, 0x77, 0x04,
                                                    0xf0, 0xcf, 0x6a, 0x08}))
                {
                    this.att_handle_measurement = chrhandle;
                    found = true;
                }
                else if (uuid.SequenceEqual(new byte[] { 0x02, 0x29 }) && this.att_handle_measurement > 0)
                {
                    this.att_handle_measurement_ccc = chrhandle;
                    found = true;
                }
            }

            return found;
        }

        /// <summary>
        /// Passes parseExtra false, so the TI parser does not read a series counter. Returns null
        /// when no parser is set or the bytes do not parse.
        /// </summary>
        public ParseResult processData(byte[] value, int length)
        {
            if (this.dataParser != null)
            {
                return this.dataParser.parseData(value, length, false);
            }
            return null;
        }

        /// <summary>
        /// Passes parseExtra true, so the TI parser also reads the series counter that NotifyData
        /// uses to drop repeated advertising packets.
        /// </summary>
        public ParseResult processDataAdv(byte[] value, int length)
        {
            if (this.dataParser != null)
            {
                return this.dataParser.parseData(value, length, true);
            }
            return null;
        }
        /// <summary>
        /// Only the Mac text is compared. Passing null throws NullReferenceException.
        /// </summary>
        public bool Equals(LEDevice dev)
        {
            return this.Mac.Equals(dev.Mac);
        }

        /// <summary>
        /// Example on a little-endian machine: "AA:BB:CC:DD:EE:FF" filters to "AABBCCDDEEFF", which
        /// parses to 0x0000AABBCCDDEEFF. GetBytes and Reverse give {00,00,AA,BB,CC,DD,EE,FF}, and
        /// the loop yields {FF,EE,DD,CC,BB,AA}, which macToStr prints back as "AA:BB:CC:DD:EE:FF".
        /// More than sixteen hex digits make Int64.Parse throw OverflowException.
        /// </summary>
        private byte[] parseMac(string mac)
        {
            string str = "";
            // Trim returns a new string that is discarded here; separators are removed instead by
            // the hex-character filter below.
            mac.Trim(':');

            foreach (char ch in mac)
            {
                // Keeps only 0-9, A-F and a-f; twelve hex digits are expected for a six-byte
                // address.
                if ((ch > '/') && (ch < ':') ||
                    (ch > '@') && (ch < 'G') ||
                    (ch > '`') && (ch < 'g'))
                    str += String.Format("{0}", ch);
            }

            // Parse throws FormatException if no hex digit remains.
            Int64 LongAddr = Int64.Parse(str, NumberStyles.HexNumber, CultureInfo.CurrentCulture.NumberFormat);

            byte[] _addr = BitConverter.GetBytes(LongAddr);

            // After the reverse, bytes 2..7 hold the six address bytes most significant first; the
            // loop stores them least significant first, matching the addr layout used by macToStr.
            Array.Reverse(_addr);
            byte[] tempAddr = new byte[6];

            for (int i = 5; i >= 0; i--)
            {
                // i = 5 reads _addr[7], the least significant byte, into tempAddr[0]. i = 0 reads
                // _addr[2] into tempAddr[5].
                tempAddr[5 - i] = _addr[i + 2];
            }

            return tempAddr;
        }

        /// <summary>
        /// Last series counter seen. It is a byte, so it compares against res.seriesCnt per device.
        /// </summary>
        private byte lastSeries = 0;
        /// <summary>
        /// Public, so resetting it from outside changes whether the next release report triggers.
        /// </summary>
        public bool btnPressed;
        /// <summary>
        /// Example for a connected device receiving pressed, pressed, released: the first sets
        /// btnPressed, the second changes nothing, and the third triggers. The results leave with
        /// fButtonPressed false, false, true. The flag is rewritten on the caller's ParseResult
        /// object itself.
        /// </summary>
        public void NotifyData(ParseResult res)
        {
            bool bTriggerMeasurement = false; ;
            // A measurement is triggered on the release edge: press sets btnPressed, and only the
            // following report without the button flag triggers.
            if (!this.btnPressed && res.fButtonPressed)
            {
                this.btnPressed = true;
            }else if(this.btnPressed && !res.fButtonPressed)
            {
                this.btnPressed = false;
                bTriggerMeasurement = true;
            }

            // Advertising devices report every reading as a triggered measurement; connected
            // devices only on release.
            if ((this.isAdvertise) || (bTriggerMeasurement))
            {
                res.fButtonPressed = true;
            }else
            {
                res.fButtonPressed = false;
            }
            
            // For advertising devices a repeated series counter means the same packet seen again,
            // so it is dropped; lastSeries starts at 0, so a first packet with counter 0 is
            // dropped too.
            if ((this.isAdvertise) && (this.lastSeries == res.seriesCnt))
            {
                return;
            }
            // Updated on every delivered result, but only advertising devices compare against it.
            this.lastSeries = res.seriesCnt;

            // With no subscriber the result is dropped after button and series state have been
            // updated.
            if (LEInterfaceDataArrived!=null)
            {
                this.LEInterfaceDataArrived.Invoke(this.Mac, res);
            }
        }

        /// <summary>
        /// Returns 4 for family 3 and 3 for every other family, including unknown ones. For
        /// example, family 2 with type 0xAA gives 3.
        /// </summary>
        public static int getDevicePrecision(uint family, uint type)
        {
            // The intelligent micrometer is checked first, though the family switch below returns
            // the same 4 digits for family 3.
            if ( (type == STM32_INTELLIGENT) && (family == DEVICE_FAMILY_MICROMETER))
             {
                return 4;
            }else 
            switch (family)
            {
                case 1: return 3;
                case 2: return 3;
                case DEVICE_FAMILY_MICROMETER: return 4;
                case 5: return 3;
                case 8: return 3;
                default:    return 3;
            }
        }

        /// <summary>
        /// Families 1, 2, 3, 5 and 8 have their own bitmaps. Any other value falls back to the
        /// wireless image.
        /// </summary>
        public static Bitmap getDeviceImage(uint family)
        {   
            switch (family)
            {
                case 1: return CYVATRA.Properties.Resources.ind;
                case 2: return CYVATRA.Properties.Resources.shtan;
                case DEVICE_FAMILY_MICROMETER: return CYVATRA.Properties.Resources.mic;
                case 5: return CYVATRA.Properties.Resources.FAMILY_5;
                case 8: return CYVATRA.Properties.Resources.SHRC;
                default:    return CYVATRA.Properties.Resources.wireless;
            }
        }

        /// <summary>
        /// Families 1, 2, 3, 5 and 8 map to localized resource names. Each branch reads the
        /// language id once, with the same language rules.
        /// </summary>
        public static string getDeviceName(uint family)
        {
            if (family == 1)
            {
                switch (Preferences.Instance.GetLangId())
                {
                    // Language ids 2 and 3 both use the English resources; 0 and any unknown id
                    // fall back to Russian.
                    case Preferences.EN:
                        return CYVATRA.Properties.ResourcesEN.VC4_name;
                    case Preferences.DE:
                        return CYVATRA.Properties.ResourcesEN.VC4_name;
                    case Preferences.UKR:
                        return CYVATRA.Properties.ResourcesUA.VC4_name;
                    case Preferences.RU:
                    default:
                        return CYVATRA.Properties.Resources.VC4_name;
                }
            }
            if (family == 2)
            {
                switch (Preferences.Instance.GetLangId())
                {
                    case Preferences.EN:
                        return CYVATRA.Properties.ResourcesEN.VC2_name;
                    case Preferences.DE:
                        return CYVATRA.Properties.ResourcesEN.VC2_name;
                    case Preferences.UKR:
                        return CYVATRA.Properties.ResourcesUA.VC2_name;
                    case Preferences.RU:
                    default:
                        return CYVATRA.Properties.Resources.VC2_name;
                }
            }
            if (family == DEVICE_FAMILY_MICROMETER)
            {
                switch (Preferences.Instance.GetLangId())
                {
                    case Preferences.EN:
                        return CYVATRA.Properties.ResourcesEN.VC_name;
                    case Preferences.DE:
                        return CYVATRA.Properties.ResourcesEN.VC_name;
                    case Preferences.UKR:
                        return CYVATRA.Properties.ResourcesUA.VC_name;
                    case Preferences.RU:
                    default:
                        return CYVATRA.Properties.Resources.VC_name;
                }
            }
            if (family == 5)
            {
                switch (Preferences.Instance.GetLangId())
                {
                    case Preferences.EN:
                        return CYVATRA.Properties.ResourcesEN.FAMILY_5_name;
                    case Preferences.DE:
                        return CYVATRA.Properties.ResourcesEN.FAMILY_5_name;
                    case Preferences.UKR:
                        return CYVATRA.Properties.ResourcesUA.FAMILY_5_name;
                    case Preferences.RU:
                    default:
                        return CYVATRA.Properties.Resources.FAMILY_5_name;
                }
            }
            if (family == 8)
            {
                switch (Preferences.Instance.GetLangId())
                {
                    case Preferences.EN:
                        return CYVATRA.Properties.ResourcesEN.SHRC_name;
                    case Preferences.DE:
                        return CYVATRA.Properties.ResourcesEN.SHRC_name;
                    case Preferences.UKR:
                        return CYVATRA.Properties.ResourcesUA.SHRC_name;
                    case Preferences.RU:
                    default:
                        return CYVATRA.Properties.Resources.SHRC_name;
                }
            }
            // Reached for any family outside the five known codes. Returns literal "Unknown" text
            // in the language chosen by the same rules.
            switch (Preferences.Instance.GetLangId())
            {
                case Preferences.EN:
                    return "Unknown";
                case Preferences.DE:
                    return "Unknown";
                case Preferences.UKR:
                    return "Невідомий";
                case Preferences.RU:
                default:
                    return "Неизвестный";
            }

        }
    }
   
}
