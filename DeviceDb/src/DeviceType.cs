namespace DeviceDb {
	/// <summary>
	/// The device type.
	/// </summary>
	public class DeviceType {
		/// <summary>
		/// Digital readout block (the ninth wired kind).
		/// </summary>
		public const int BCI = 9;

		/// <summary>
		/// USB ADC.
		/// </summary>
		public const int UsbAdc = 254;

		/// <summary>
		/// Bluetooth low energy.
		/// </summary>
		public const int LeDevice = 255;

		/// <summary>
		/// Gets or sets the dev type.
		/// </summary>
		/// <value>The type of the device.</value>
		public int devType {
			get; 
			set;
		}

		/// <summary>
		/// The metric.
		/// </summary>
		public int metric { 
			get; 
			set; 
		}

		/// <summary>
		/// MAC of the device
		/// </summary>
		public string mac { 
			get; 
			set; 
		}

		/// <summary>
		/// Address type.
		/// </summary>
		public int addrType { 
			get; 
			set; 
		}

		/// <summary>
		/// The name of the device
		/// </summary>
		public string Name { 
			get; 
			set; 
		}

		/// <summary>
		/// Gets or sets the serial number.
		/// </summary>
		/// <value>The serial number.</value>
		public string SerialNumber { 
			get; 
			set; 
		}

		/// <summary>
		/// Gets or sets the name of the operator.
		/// </summary>
		/// <value>The name of the operator.</value>
		public string OperatorName { 
			get; 
			set; 
		}

		/// <summary>
		/// Only the four-argument constructor sets this; otherwise it stays null.
		/// </summary>
		public ChannelParams settings {
			get; 
			set;
		}

        /// <summary>
        /// Every constructor sets this to 3, so it is never left at zero.
        /// </summary>
        public int precision
        {
            get;
            set;
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceDb.DeviceType"/> class.
		/// </summary>
		public DeviceType() {
            precision = 3;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceDb.DeviceType"/> class.
		/// </summary>
		/// <param name="dType">Device Type</param>
		/// <param name="_mac">MAC</param>
		/// <param name="addrType">Address type</param>
		/// <param name="par">Par.</param>
		public DeviceType(int dType, string _mac, int addrType, ChannelParams par) {
			// The MAC and address type are set only here; the other constructors leave mac null
			// and addrType zero.
			devType = dType;
			mac = _mac;
			this.addrType = addrType;
			settings = par;
            precision = 3;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceDb.DeviceType"/> class.
		/// </summary>
		/// <param name="dType">Device Type</param>
		/// <param name="_metric">Metric</param>
		public DeviceType(int dType, int _metric) {
			// Only this constructor sets metric; elsewhere it stays zero, and mac and settings
			// stay null.
			devType = dType;
			metric = _metric;
            precision = 3;
		}
	}
}
