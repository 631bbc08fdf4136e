using System;
namespace DeviceDb {
	/// <summary>
	/// Class that describes each device
	/// </summary>
	public class Device {
		/// <summary>
		/// The device type
		/// </summary>
		public DeviceType type {
			get;
			set;
		}
		/// <summary>
		/// The device name
		/// </summary>
		public string name { 
			get; 
			set; 
		}
		/// <summary>
		/// The device serial number
		/// </summary>
		public string serial { 
			get; 
			set; 
		}
		/// <summary>
		/// The operator name
		/// </summary>
		public string operatorname { 
			get; 
			set; 
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="_type">Type.</param>
		/// <param name="_name">Name.</param>
		public Device (DeviceType _type, string _name = "") {
			// The type is stored as given, and null is not rejected, so callers reading type must
			// allow for it.
			type = _type;
			// The name defaults to an empty string, never null, when omitted.
			name = _name;
		}
	}
}
