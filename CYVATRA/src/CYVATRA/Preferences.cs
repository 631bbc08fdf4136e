/*
 * Keeps one shared instance that reads and writes the application's persisted user settings and
 * holds the license state loaded at startup. Most getters return a field of
 * Settings.Settings.Default, and most setters write one field and call Save right away, so each
 * change is stored by itself. Device lists are kept as XML text and go through ObjectToXml and
 * XmlToObject on every call. Two events report changes to advanced mode and LE parameters. The
 * saved port list and port mode are read by Ports.GetList. A Win32 check tells whether this
 * process owns the foreground window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using QLicense;
using System.IO.Ports;
using CYVATRA.Settings;
using CYVATRA.DeviceUI.LE;
using CYVATRA.LE;
using SharedLicense;

namespace CYVATRA
{
    public sealed class Preferences
    {
        // константы соответствующие языку
        public const int RU = 0;
        public const int UKR = 1;
        public const int EN = 2;
        public const int DE = 3;

        // из лицензии
        private String licenseMsg = "";
        /// <summary>
        /// Created by the static initializer, so the constructor runs once, before the first use of
        /// the class. If it throws, such as when the certificate resource is missing, every later
        /// access to Instance fails with a TypeInitializationException.
        /// </summary>
        private static Preferences instance = new Preferences();
        /// <summary>
        /// Raw bytes of the embedded certificate. They are passed to LicenseHandler to verify the
        /// license file and are returned by getLicenseKey.
        /// </summary>
        private byte[] _certPubicKeyData;
        LicenseStatus licStatus;
        /// <summary>
        /// Stays null when no license file exists. In that case only licStatus and licenseMsg are
        /// set.
        /// </summary>
        MyLicense license;

        /// <summary>
        /// Raised by setAdvMode after the new value has been saved.
        /// </summary>
        public delegate void PreferencesAdvModeChanged(bool enabled);
        public event PreferencesAdvModeChanged ListenerAdvMode;

        /// <summary>
        /// Raised by setLeParams only when a valid set differs from the stored one.
        /// </summary>
        public delegate void PreferencesLeParamsChanged(LEParams par);
        public event PreferencesLeParamsChanged ListenerLeParams;

        public static Preferences Instance
        {
            get
            {
                return instance;
            }
        }

        #region service
        /// <summary>
        /// Private, so Instance is the only way to reach the settings. The certificate is loaded
        /// first because parsing the license needs it.
        /// </summary>
        private Preferences()
        {
            Assembly assem = Assembly.GetExecutingAssembly();

            using (var stream = new MemoryStream())
            {

                // The name must match the embedded resource exactly, or GetManifestResourceStream
                // returns null and the next line throws.
                Stream resFilestream = assem.GetManifestResourceStream("CYVATRA.License.LicenseVerify.cer");
                if (resFilestream == null) throw new Exception("Failed to load key file");

                resFilestream.CopyTo(stream);
                _certPubicKeyData = stream.ToArray();
            }

            // With no file, the status is INVALID and the message says the copy is not activated.
            // Without this branch, ReadAllText would throw on the missing file.
            if (File.Exists(GetLicensePath())==false)
            {
                licStatus = LicenseStatus.INVALID;
                licenseMsg = "Your copy of this application is not activated";
            }
            else
            {
                // Status and message come back through out parameters, so they are set even when
                // parsing fails.
                license = (MyLicense)LicenseHandler.ParseLicenseFromBASE64String(typeof(MyLicense), File.ReadAllText(GetLicensePath()), _certPubicKeyData, out licStatus, out licenseMsg);
            }
        }

        /// <summary>
        /// Reads the stored flag, then clears and saves it. Only the first call ever returns true.
        /// A second call in the same run already returns false, so callers should read it once and
        /// keep the result.
        /// </summary>
        public bool IsFirstLaunch()
        {
            var ret = Settings.Settings.Default.IsFirstLaunch;
            Settings.Settings.Default.IsFirstLaunch = false;
            Settings.Settings.Default.Save();
            return ret;
        }
        public string GetLicenseDir()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CYVATRA");
        }
        /// <summary>
        /// The license file sits inside the folder returned by GetLicenseDir. The file name is
        /// joined with a backslash.
        /// </summary>
        public string GetLicensePath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CYVATRA\\license.lic");
        }
        #endregion
        #region language
        // функции для работы с языком
        public int GetLangId()
        {
            // Stored as uint and cast back. SetLang does the reverse cast.
            return (int)Settings.Settings.Default.langId;
        }

        public String GetLangStr()
        {
            return Settings.Settings.Default.langStr;
        }

        /// <summary>
        /// Saves first, then tells Lang, so the interface switches at once and the choice survives
        /// a restart.
        /// </summary>
        public void SetLang(String newLang, int id)
        {
            Settings.Settings.Default.langId = (uint)id;
            Settings.Settings.Default.langStr = newLang;
            Settings.Settings.Default.Save();
            Lang.Instance.UpdateLang(newLang, id);
        }

        /// <summary>
        /// Applies the stored language without writing anything. It is meant to run at startup
        /// before any text is shown.
        /// </summary>
        public void InitLang()
        {
            Lang.Instance.UpdateLang(Settings.Settings.Default.langStr, (int)Settings.Settings.Default.langId);
        }
        #endregion
        #region Device storage
        /// <summary>
        /// Text that is null or does not start with '&lt;' counts as an empty list. Output from
        /// ObjectToXml starts with an XML declaration, so it passes this check.
        /// </summary>
        public List<DeviceDb.DeviceType> GetSelectedDevices()
        {
            List<DeviceDb.DeviceType> ret;
            if (Settings.Settings.Default.deviceList == null || !Settings.Settings.Default.deviceList.StartsWith("<"))
            {
                ret = new List<DeviceDb.DeviceType>();
            }
            else
            {
                ret = (List<DeviceDb.DeviceType>)XmlToObject(Settings.Settings.Default.deviceList, typeof(List<DeviceDb.DeviceType>));
            }
            return ret;
        }

        /// <summary>
        /// Null makes the next read give an empty list, because the '&lt;' check fails.
        /// </summary>
        public void ClearSelectedDevices()
        {
            Settings.Settings.Default.deviceList = null;
            Settings.Settings.Default.Save();
        }
        /// <summary>
        /// Reads the whole list, appends, and writes it back on every call. Duplicates are allowed
        /// here, unlike in AddKnownDevice.
        /// </summary>
        public void AddSelectedDevice(DeviceDb.DeviceType device)
        {
            List<DeviceDb.DeviceType> list;
            if (Settings.Settings.Default.deviceList == null || !Settings.Settings.Default.deviceList.StartsWith("<"))
            {
                list = new List<DeviceDb.DeviceType>();
            }
            else
            {
                list = (List<DeviceDb.DeviceType>)XmlToObject(Settings.Settings.Default.deviceList, typeof(List<DeviceDb.DeviceType>));
            }
            list.Add(device);
            Settings.Settings.Default.deviceList = ObjectToXml(list);
            Settings.Settings.Default.Save();
        }
        /// <summary>
        /// Entries are matched by mac. A device whose mac is already listed is not added again, but
        /// the list is still written back and saved.
        /// </summary>
        public void AddKnownDevice(DeviceDb.DeviceType device)
        {
            List<DeviceDb.DeviceType> list;
            if (Settings.Settings.Default.knowndeviceList == null || !Settings.Settings.Default.knowndeviceList.StartsWith("<"))
            {
                list = new List<DeviceDb.DeviceType>();
            }
            else
            {
                list = (List<DeviceDb.DeviceType>)XmlToObject(Settings.Settings.Default.knowndeviceList, typeof(List<DeviceDb.DeviceType>));
            }
            if (list.Any(d => d.mac == device.mac) == false)
                list.Add(device);
            Settings.Settings.Default.knowndeviceList = ObjectToXml(list);
            Settings.Settings.Default.Save();
        }
        /// <summary>
        /// Copies only Name, OperatorName and SerialNumber onto the entry with the same mac. An
        /// unknown mac leaves the list as it was, and it is still saved.
        /// </summary>
        public void UpdateKnownDevice(DeviceDb.DeviceType device)
        {
            List<DeviceDb.DeviceType> list;
            if (Settings.Settings.Default.knowndeviceList == null || !Settings.Settings.Default.knowndeviceList.StartsWith("<"))
            {
                list = new List<DeviceDb.DeviceType>();
            }
            else
            {
                list = (List<DeviceDb.DeviceType>)XmlToObject(Settings.Settings.Default.knowndeviceList, typeof(List<DeviceDb.DeviceType>));
            }
            var old = list.FirstOrDefault(d => d.mac == device.mac);
            if (old != null)
            {
                old.Name = device.Name;
                old.OperatorName = device.OperatorName;
                old.SerialNumber = device.SerialNumber;
            }
            Settings.Settings.Default.knowndeviceList = ObjectToXml(list);
            Settings.Settings.Default.Save();
        }

        /// <summary>
        /// These four flags are read by the scanner getters under BSListener.
        /// </summary>
        internal void SetAppendEnter(bool @checked)
        {
            Settings.Settings.Default.AppendEnter = @checked;
            Settings.Settings.Default.Save();
        }

        internal void SetAppendRight(bool @checked)
        {
            Settings.Settings.Default.AppendRight = @checked;
            Settings.Settings.Default.Save();
        }

        internal void SetAppendDown(bool @checked)
        {
            Settings.Settings.Default.AppendDown = @checked;
            Settings.Settings.Default.Save();
        }

        internal void SetAppendTab(bool @checked)
        {
            Settings.Settings.Default.AppendTab = @checked;
            Settings.Settings.Default.Save();
        }

        /// <summary>
        /// Only null or empty text counts as no list here. Any other text goes straight to
        /// XmlToObject. An index at or past Count is ignored, so the list is saved unchanged.
        /// </summary>
        public void RemoveSelectedDevice(int index)
        {
            List<DeviceDb.DeviceType> list;
            if (Settings.Settings.Default.deviceList == null || Settings.Settings.Default.deviceList.Equals(""))
            {
                list = new List<DeviceDb.DeviceType>();
            }
            else
            {
                list = (List<DeviceDb.DeviceType>)XmlToObject(Settings.Settings.Default.deviceList, typeof(List<DeviceDb.DeviceType>));
                if (index < list.Count) list.RemoveAt(index);
            }
            Settings.Settings.Default.deviceList = ObjectToXml(list);
            Settings.Settings.Default.Save();
        }
        #endregion
        #region Log
        public void SetLogEnabler(bool isEnabled)
        {
            Settings.Settings.Default.logEnabled = isEnabled;
            Settings.Settings.Default.Save();
        }
        public bool GetLogEnabler()
        {
            return Settings.Settings.Default.logEnabled;
        }
        #endregion
        #region Sounds
        public void SetSoundEnabled(bool isEnabled)
        {
            Settings.Settings.Default.soundEnabled = isEnabled;
            Settings.Settings.Default.Save();
        }
        public bool GetSoundEnabler()
        {
            return Settings.Settings.Default.soundEnabled;
        }
        #endregion
        #region Templates
        public String GetTemplatePath()
        {
            return Settings.Settings.Default.templateFile;
        }
        public String GetDstTemplatePath()
        {
            return Settings.Settings.Default.templateDstFile;
        }

        public void SetTemplatePath(String p)
        {
            Settings.Settings.Default.templateFile = p;
            Settings.Settings.Default.Save();
        }
        public void SetDstTemplatePath(String p)
        {
            Settings.Settings.Default.templateDstFile = p;
            Settings.Settings.Default.Save();
        }
        #endregion

        #region xml serialize

        /// <summary>
        /// With OmitXmlDeclaration false, the output starts with "&lt;?xml". The device list
        /// readers use that leading '&lt;' to detect stored XML.
        /// </summary>
        public static String ObjectToXml(Object obj)
        {
            var settings = new XmlWriterSettings
            {
                Indent = true,
                OmitXmlDeclaration = false,
                Encoding = Encoding.GetEncoding("UTF-16")
            };

            // One empty prefix-to-namespace pair stops XmlSerializer from adding the xsi and xsd
            // namespace attributes to the root element.
            var ns = new XmlSerializerNamespaces();
            ns.Add(String.Empty, String.Empty);

            var xmlSerializer = new XmlSerializer(obj.GetType());
            using (var textWriter = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(textWriter, settings))
                {
                    xmlSerializer.Serialize(xmlWriter, obj, ns);
                }
                return textWriter.ToString();
            }

        }

        /// <summary>
        /// The caller casts the result to the expected type. Deserialize throws
        /// InvalidOperationException when the text is not valid XML for that type.
        /// </summary>
        internal static Object XmlToObject(string xml, Type type)
        {
            var xmlSerializer = new XmlSerializer(type);

            Object ret = null;
            using (TextReader reader = new StringReader(xml))
            {
                ret = xmlSerializer.Deserialize(reader);
            }
            return ret;
        }

        #endregion
        #region license
        /// <summary>
        /// Fixed at construction. Replacing the license file takes effect only on the next start.
        /// </summary>
        public LicenseStatus getLicenseState()
        {
            return licStatus;
        }

        public byte[] getLicenseKey()
        {
            return _certPubicKeyData;
        }
        public MyLicense getLicense()
        {
            return license;
        }

        #endregion

        #region Auto Update
        public Boolean getAutoUpdate()
        {
            return Settings.Settings.Default.autoUpdate;
        }
        public void setAutoUpdate(Boolean val)
        {
            Settings.Settings.Default.autoUpdate = val;
            Settings.Settings.Default.Save();
        }
        #endregion

        #region CSVDelimiter

        /// <summary>
        /// Only ',' or '.' is written by setValueDelimiter. For example, true stores ',' and false
        /// stores '.'.
        /// </summary>
        public char getValueDelimiter()
        {
            return Settings.Settings.Default.valueDelimiter;
        }
        public void setValueDelimiter(Boolean isComma)
        {
            Settings.Settings.Default.valueDelimiter = isComma ? ',' : '.';
            Settings.Settings.Default.Save();
        }
        #endregion

        #region AdvancedMode
        public bool getAdvMode()
        {
            return Settings.Settings.Default.advMode;
        }
        /// <summary>
        /// The value is saved before listeners run, so a handler that calls getAdvMode sees the new
        /// value. The event fires even when the value did not change.
        /// </summary>
        public void setAdvMode(bool val)
        {
            Settings.Settings.Default.advMode = val;
            Settings.Settings.Default.Save();
            if (ListenerAdvMode != null) ListenerAdvMode(val);
        }
        #endregion

        #region PortMode

        /// <summary>
        /// The device refresh runs only when the mode really changes, and it runs before the new
        /// value is stored. In Ports.GetList, true means WMI detection and false means the saved
        /// port list.
        /// </summary>
        public void setPortMode(bool isAuto)
        {
            if (Settings.Settings.Default.portMode != isAuto)
                LE.LEInterfaceBase.Instance().Usb_DeviceUpdate();
            Settings.Settings.Default.portMode = isAuto;
            Settings.Settings.Default.Save();
        }

        public bool getPortMode()
        {
            return Settings.Settings.Default.portMode;
        }
        #endregion

        #region LeFilter
        public void setLeFilter(bool isOn)
        {
            Settings.Settings.Default.leFilter = isOn;
            Settings.Settings.Default.Save();
        }
        public bool getLeFilter()
        {
            return Settings.Settings.Default.leFilter;
        }
        #endregion

        #region UserPortList
        /// <summary>
        /// Every entry gets a trailing ';', so ["COM3","COM5"] becomes "COM3;COM5;" and an empty
        /// list becomes "". An entry that contains ';' would come back as two entries.
        /// </summary>
        public void setPortList(List<String> list)
        {
            String str = "";
            foreach (var l in list)
            {
                str = str + l + ";";
            }
            Settings.Settings.Default.portList = str;
            Settings.Settings.Default.Save();
        }
        public List<String> getPortList()
        {
            List<String> ret = new List<String>();
            // Empty entries, such as the one after the trailing ';', are dropped, so the list
            // saved back is the same.
            var split = Settings.Settings.Default.portList.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var s in split)
            {
                ret.Add(s);
            }
            return ret;
        }

        #endregion
        #region BSListener

        // for scanner
        internal bool GetAppendTab()
        {
            return Settings.Settings.Default.AppendTab;
        }

        // for scanner
        internal bool GetAppendEnter()
        {
            return Settings.Settings.Default.AppendEnter;
        }

        // for scanner
        internal bool GetAppendRight()
        {
            return Settings.Settings.Default.AppendRight;
        }

        // for scanner
        internal bool GetAppendDown()
        {
            return Settings.Settings.Default.AppendDown;
        }

        /// <summary>
        /// Stored as an unsigned 16-bit value, so only 0 to 65535 fits.
        /// </summary>
        public void SetReportPrecision(ushort value)
        {
            Settings.Settings.Default.ReportPrecision = value;
            Settings.Settings.Default.Save();
        }

        public UInt16 GetReportPrecision()
        {
            return Settings.Settings.Default.ReportPrecision;
        }
        #endregion
        #region LE params

        /// <summary>
        /// Builds the set from the six stored values, casting four of them to UInt16. If validation
        /// fails, the defaults from new LEParams() are returned and passed to setLeParams to be
        /// stored.
        /// </summary>
        public LEParams GetLeParams()
        {
            LEParams ret = new LEParams(Settings.Settings.Default.scan_interval, Settings.Settings.Default.scan_window, (UInt16)Settings.Settings.Default.conn_interval_min, (UInt16)Settings.Settings.Default.conn_interval_max, (UInt16)Settings.Settings.Default.timeout, (UInt16)Settings.Settings.Default.latency);
            if (LEParams.validate(ret) != LEParams.VALIDATE_OK)
            {
                ret = new LEParams();
                setLeParams(ret);
            }
            return ret;
        }
        public Boolean setLeParams(LEParams par)
        {
            if (LEParams.validate(par) != LEParams.VALIDATE_OK)
            {
                return false;
            }
            // Compares against the current stored values, so the listener fires and Save runs only
            // when something really changed. They are read as stored: GetLeParams would replace
            // an invalid set by calling back here.
            if (!par.Equals(new LEParams(Settings.Settings.Default.scan_interval, Settings.Settings.Default.scan_window, (UInt16)Settings.Settings.Default.conn_interval_min, (UInt16)Settings.Settings.Default.conn_interval_max, (UInt16)Settings.Settings.Default.timeout, (UInt16)Settings.Settings.Default.latency)))
            {
                // All six fields are written before one Save. Listeners are called after the save,
                // so they never see a half-updated set.
                Settings.Settings.Default.scan_interval = par.scan_interval;
                Settings.Settings.Default.scan_window = par.scan_window;
                Settings.Settings.Default.conn_interval_min = par.conn_interval_min;
                Settings.Settings.Default.conn_interval_max = par.conn_interval_max;
                Settings.Settings.Default.timeout = par.timeout;
                Settings.Settings.Default.latency = par.latency;
                Settings.Settings.Default.Save();
                if (ListenerLeParams != null) ListenerLeParams(par);
            }
            return true;
        }

     
        #endregion

        /// <summary>
        /// Returns the handle of the window that has input focus, or zero if none.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int GetWindowThreadProcessId(IntPtr handle, out int processId);

        /// <summary>
        /// Static and independent of the settings. It returns true only when the focused window
        /// belongs to this process, and false when no window has focus.
        /// </summary>
        public static bool ApplicationIsActivated()
        {
            var activatedHandle = GetForegroundWindow();
            if (activatedHandle == IntPtr.Zero)
            {
                return false;       // No window is currently activated
            }

            var procId =  System.Diagnostics.Process.GetCurrentProcess().Id;
            int activeProcId;
            // The return value, a thread id, is not used. Only the process id from the out
            // parameter is compared.
            GetWindowThreadProcessId(activatedHandle, out activeProcId);

            return activeProcId == procId;
        }

        /// <summary>
        /// Stored like the other flags, with an immediate Save.
        /// </summary>
        public void SetSynchronizedReadDataMode(bool isSyncReadDataMode)
        {
            Settings.Settings.Default.syncReadDataMode = isSyncReadDataMode;
            Settings.Settings.Default.Save();
        }

        public Boolean GetSynchronizedReadDataMode()
        {
            return Settings.Settings.Default.syncReadDataMode;
        }
    }
}
