// Stand-in for the Bluegiga BGLib library (outside code that no package registry serves): only the members this program calls, written from its callers. Real BGAPI framing; it does not imitate a dongle.
// Event (message type 0x80) arguments and handlers. Fields are in payload order; arrays are fresh copies of the received bytes.
using System;

namespace Bluegiga.BLE.Events.Connection
{
	public delegate void StatusEventHandler(object sender, StatusEventArgs e);

	/// <summary>
	/// Connection status (class 3, event 0).
	/// </summary>
	public class StatusEventArgs : EventArgs
	{
		public readonly byte connection;
		public readonly byte flags;
		public readonly byte[] address;
		public readonly byte address_type;
		public readonly ushort conn_interval;
		public readonly ushort timeout;
		public readonly ushort latency;
		public readonly byte bonding;
		public StatusEventArgs(byte connection, byte flags, byte[] address, byte address_type, ushort conn_interval, ushort timeout, ushort latency, byte bonding)
		{
			this.connection = connection;
			this.flags = flags;
			this.address = address;
			this.address_type = address_type;
			this.conn_interval = conn_interval;
			this.timeout = timeout;
			this.latency = latency;
			this.bonding = bonding;
		}
	}

	public delegate void DisconnectedEventHandler(object sender, DisconnectedEventArgs e);

	/// <summary>
	/// Connection closed (class 3, event 4).
	/// </summary>
	public class DisconnectedEventArgs : EventArgs
	{
		public readonly byte connection;
		public readonly ushort reason;
		public DisconnectedEventArgs(byte connection, ushort reason)
		{
			this.connection = connection;
			this.reason = reason;
		}
	}
}

namespace Bluegiga.BLE.Events.ATTClient
{
	public delegate void ProcedureCompletedEventHandler(object sender, ProcedureCompletedEventArgs e);

	/// <summary>
	/// ATT procedure completed (class 4, event 1).
	/// </summary>
	public class ProcedureCompletedEventArgs : EventArgs
	{
		public readonly byte connection;
		public readonly ushort result;
		public readonly ushort chrhandle;
		public ProcedureCompletedEventArgs(byte connection, ushort result, ushort chrhandle)
		{
			this.connection = connection;
			this.result = result;
			this.chrhandle = chrhandle;
		}
	}

	public delegate void GroupFoundEventHandler(object sender, GroupFoundEventArgs e);

	/// <summary>
	/// Service group found (class 4, event 2).
	/// </summary>
	public class GroupFoundEventArgs : EventArgs
	{
		public readonly byte connection;
		public readonly ushort start;
		public readonly ushort end;
		public readonly byte[] uuid;
		public GroupFoundEventArgs(byte connection, ushort start, ushort end, byte[] uuid)
		{
			this.connection = connection;
			this.start = start;
			this.end = end;
			this.uuid = uuid;
		}
	}

	public delegate void FindInformationFoundEventHandler(object sender, FindInformationFoundEventArgs e);

	/// <summary>
	/// Attribute handle and type found (class 4, event 4).
	/// </summary>
	public class FindInformationFoundEventArgs : EventArgs
	{
		public readonly byte connection;
		public readonly ushort chrhandle;
		public readonly byte[] uuid;
		public FindInformationFoundEventArgs(byte connection, ushort chrhandle, byte[] uuid)
		{
			this.connection = connection;
			this.chrhandle = chrhandle;
			this.uuid = uuid;
		}
	}

	public delegate void AttributeValueEventHandler(object sender, AttributeValueEventArgs e);

	/// <summary>
	/// Attribute value read, notified or indicated (class 4, event 5).
	/// </summary>
	public class AttributeValueEventArgs : EventArgs
	{
		public readonly byte connection;
		public readonly ushort atthandle;
		public readonly byte type;
		public readonly byte[] value;
		public AttributeValueEventArgs(byte connection, ushort atthandle, byte type, byte[] value)
		{
			this.connection = connection;
			this.atthandle = atthandle;
			this.type = type;
			this.value = value;
		}
	}
}

namespace Bluegiga.BLE.Events.GAP
{
	public delegate void ScanResponseEventHandler(object sender, ScanResponseEventArgs e);

	/// <summary>
	/// Advertisement or scan response seen (class 6, event 0).
	/// </summary>
	public class ScanResponseEventArgs : EventArgs
	{
		public readonly sbyte rssi;
		public readonly byte packet_type;
		public readonly byte[] sender;
		public readonly byte address_type;
		public readonly byte bond;
		public readonly byte[] data;
		public ScanResponseEventArgs(sbyte rssi, byte packet_type, byte[] sender, byte address_type, byte bond, byte[] data)
		{
			this.rssi = rssi;
			this.packet_type = packet_type;
			this.sender = sender;
			this.address_type = address_type;
			this.bond = bond;
			this.data = data;
		}
	}
}

namespace Bluegiga.BLE.Events.IO
{
	/// <summary>
	/// Raised by BGLib.SendCommand when writing to the port fails.
	/// </summary>
	public delegate void EventComErrorHandler(object sender);
}
