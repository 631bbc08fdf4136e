// Stand-in for the Bluegiga BGLib library (outside code that no package registry serves): only the members this program calls, written from its callers. Real BGAPI framing; it does not imitate a dongle.
// Response (message type 0x00) arguments and handlers. Fields are in payload order; arrays are fresh copies of the received bytes.
// Framework types are written as global::System... because inside Bluegiga.BLE.Responses.* the name System means Bluegiga.BLE.Responses.System.

namespace Bluegiga.BLE.Responses.System
{
	public delegate void HelloEventHandler(object sender, HelloEventArgs e);

	/// <summary>
	/// System hello (class 0, command 1); carries no payload.
	/// </summary>
	public class HelloEventArgs : global::System.EventArgs
	{
		public HelloEventArgs()
		{
		}
	}

	public delegate void AddressGetEventHandler(object sender, AddressGetEventArgs e);

	/// <summary>
	/// Local Bluetooth address (class 0, command 2).
	/// </summary>
	public class AddressGetEventArgs : global::System.EventArgs
	{
		public readonly byte[] address;
		public AddressGetEventArgs(byte[] address)
		{
			this.address = address;
		}
	}
}

namespace Bluegiga.BLE.Responses.Connection
{
	public delegate void DisconnectEventHandler(object sender, DisconnectEventArgs e);

	/// <summary>
	/// Disconnect accepted or refused (class 3, command 0).
	/// </summary>
	public class DisconnectEventArgs : global::System.EventArgs
	{
		public readonly byte connection;
		public readonly ushort result;
		public DisconnectEventArgs(byte connection, ushort result)
		{
			this.connection = connection;
			this.result = result;
		}
	}

	public delegate void UpdateEventHandler(object sender, UpdateEventArgs e);

	/// <summary>
	/// Connection parameter update (class 3, command 2).
	/// </summary>
	public class UpdateEventArgs : global::System.EventArgs
	{
		public readonly byte connection;
		public readonly ushort result;
		public UpdateEventArgs(byte connection, ushort result)
		{
			this.connection = connection;
			this.result = result;
		}
	}
}

namespace Bluegiga.BLE.Responses.ATTClient
{
	public delegate void ReadByGroupTypeEventHandler(object sender, ReadByGroupTypeEventArgs e);

	/// <summary>
	/// Read by group type started (class 4, command 1).
	/// </summary>
	public class ReadByGroupTypeEventArgs : global::System.EventArgs
	{
		public readonly byte connection;
		public readonly ushort result;
		public ReadByGroupTypeEventArgs(byte connection, ushort result)
		{
			this.connection = connection;
			this.result = result;
		}
	}

	public delegate void FindInformationEventHandler(object sender, FindInformationEventArgs e);

	/// <summary>
	/// Find information started (class 4, command 3).
	/// </summary>
	public class FindInformationEventArgs : global::System.EventArgs
	{
		public readonly byte connection;
		public readonly ushort result;
		public FindInformationEventArgs(byte connection, ushort result)
		{
			this.connection = connection;
			this.result = result;
		}
	}

	public delegate void ReadByHandleEventHandler(object sender, ReadByHandleEventArgs e);

	/// <summary>
	/// Read by handle started (class 4, command 4).
	/// </summary>
	public class ReadByHandleEventArgs : global::System.EventArgs
	{
		public readonly byte connection;
		public readonly ushort result;
		public ReadByHandleEventArgs(byte connection, ushort result)
		{
			this.connection = connection;
			this.result = result;
		}
	}

	public delegate void AttributeWriteEventHandler(object sender, AttributeWriteEventArgs e);

	/// <summary>
	/// Attribute write started (class 4, command 5).
	/// </summary>
	public class AttributeWriteEventArgs : global::System.EventArgs
	{
		public readonly byte connection;
		public readonly ushort result;
		public AttributeWriteEventArgs(byte connection, ushort result)
		{
			this.connection = connection;
			this.result = result;
		}
	}
}

namespace Bluegiga.BLE.Responses.GAP
{
	public delegate void SetModeEventHandler(object sender, SetModeEventArgs e);

	/// <summary>
	/// GAP set mode (class 6, command 1).
	/// </summary>
	public class SetModeEventArgs : global::System.EventArgs
	{
		public readonly ushort result;
		public SetModeEventArgs(ushort result)
		{
			this.result = result;
		}
	}

	public delegate void DiscoverEventHandler(object sender, DiscoverEventArgs e);

	/// <summary>
	/// GAP discover (class 6, command 2).
	/// </summary>
	public class DiscoverEventArgs : global::System.EventArgs
	{
		public readonly ushort result;
		public DiscoverEventArgs(ushort result)
		{
			this.result = result;
		}
	}

	public delegate void ConnectDirectEventHandler(object sender, ConnectDirectEventArgs e);

	/// <summary>
	/// GAP connect direct (class 6, command 3).
	/// </summary>
	public class ConnectDirectEventArgs : global::System.EventArgs
	{
		public readonly ushort result;
		public readonly byte connection_handle;
		public ConnectDirectEventArgs(ushort result, byte connection_handle)
		{
			this.result = result;
			this.connection_handle = connection_handle;
		}
	}

	public delegate void EndProcedureEventHandler(object sender, EndProcedureEventArgs e);

	/// <summary>
	/// GAP end procedure (class 6, command 4).
	/// </summary>
	public class EndProcedureEventArgs : global::System.EventArgs
	{
		public readonly ushort result;
		public EndProcedureEventArgs(ushort result)
		{
			this.result = result;
		}
	}

	public delegate void SetScanParametersEventHandler(object sender, SetScanParametersEventArgs e);

	/// <summary>
	/// GAP set scan parameters (class 6, command 7).
	/// </summary>
	public class SetScanParametersEventArgs : global::System.EventArgs
	{
		public readonly ushort result;
		public SetScanParametersEventArgs(ushort result)
		{
			this.result = result;
		}
	}
}
