using Bluegiga.BLE.Events.ATTClient;
using Bluegiga.BLE.Events.Connection;
using Bluegiga.BLE.Events.GAP;
using Bluegiga.BLE.Responses.ATTClient;
using System.Windows.Forms;

namespace CYVATRA.LE
{
	/// <summary>
	/// Details about scanned record.
	/// </summary>
	class LEScanResult
	{
		public byte[] addr;
		public byte addrType;
		public string name;
		public byte[] data;
        
		public LEScanResult(byte[] addr, byte addrType, string name, byte[] data)
		{
			this.addr = addr;
			this.addrType = addrType;
			this.name = name;
			this.data = data;
		}
	};

	/// <summary>
	/// Details about command.
	/// </summary>
	class LECommand
	{
		/*
		 * Command codes
		 */
		public const ushort CMD_NONE = 0;
		public const ushort CMD_SCAN_START = 1;
		public const ushort CMD_SCAN_STOP = 2;
		public const ushort CMD_CONNECT_DEV = 3;
		public const ushort CMD_DISCONNECT_DEV = 4;
		/// <summary>
		/// Code 5 is not defined among these commands.
		/// </summary>
		public const ushort CMD_BLE_PARAMS = 6;
		public const ushort CMD_FILTER_MODE = 7;
        
		/*
		 * Command's integer time stamp. How many times
		 * command was put back on the queue.
		 */
		public long timePostponed
		{
			get;
			set;
		}
		/*
		 * The actual command to execute
		 */
		public int cmdCode
		{
			get;
			set;
		}
		/*
		 * Commands can carry any number of arguments
		 */
		public object arg0
		{
			get;
			set;
		}
		public object arg1
		{
			get;
			set;
		}
		public object arg2
		{
			get;
			set;
		}
        public object arg3
		{
			get;
			set;
		}
		public object arg4
		{
			get;
			set;
		}
		public object arg5
		{
			get;
			set;
		}

		/*
		 * Class c-tor
		 */
		public LECommand()
		{
			this.timePostponed = 0;
		}
	}
}
