// Stand-in for the Bluegiga BGLib library (outside code that no package registry serves): only the members this program calls, written from its callers. Real BGAPI framing; it does not imitate a dongle.
using System;
using System.IO.Ports;
using Rsp = Bluegiga.BLE.Responses;
using Evt = Bluegiga.BLE.Events;

namespace Bluegiga
{
	/// <summary>
	/// Builds BGAPI command packets, writes them to a serial port and decodes the packets a BLE
	/// dongle sends back into events. A packet is a 4-byte header (message type with the high 3 bits
	/// of the payload length, low 8 bits of the length, class id, command/event id) followed by a
	/// little-endian payload.
	/// </summary>
	public class BGLib
	{
		private bool packetMode;
		private readonly byte[] rx = new byte[4 + 2047];
		private int rxCount;
		private int rxSize;

		public event Rsp.System.HelloEventHandler BLEResponseSystemHello;
		public event Rsp.System.AddressGetEventHandler BLEResponseSystemAddressGet;
		public event Rsp.Connection.DisconnectEventHandler BLEResponseConnectionDisconnect;
		public event Rsp.Connection.UpdateEventHandler BLEResponseConnectionUpdate;
		public event Rsp.ATTClient.ReadByGroupTypeEventHandler BLEResponseATTClientReadByGroupType;
		public event Rsp.ATTClient.FindInformationEventHandler BLEResponseATTClientFindInformation;
		public event Rsp.ATTClient.ReadByHandleEventHandler BLEResponseATTClientReadByHandle;
		public event Rsp.ATTClient.AttributeWriteEventHandler BLEResponseATTClientAttributeWrite;
		public event Rsp.GAP.SetModeEventHandler BLEResponseGAPSetMode;
		public event Rsp.GAP.DiscoverEventHandler BLEResponseGAPDiscover;
		public event Rsp.GAP.ConnectDirectEventHandler BLEResponseGAPConnectDirect;
		public event Rsp.GAP.EndProcedureEventHandler BLEResponseGAPEndProcedure;
		public event Rsp.GAP.SetScanParametersEventHandler BLEResponseGAPSetScanParameters;

		public event Evt.Connection.StatusEventHandler BLEEventConnectionStatus;
		public event Evt.Connection.DisconnectedEventHandler BLEEventConnectionDisconnected;
		public event Evt.ATTClient.ProcedureCompletedEventHandler BLEEventATTClientProcedureCompleted;
		public event Evt.ATTClient.GroupFoundEventHandler BLEEventATTClientGroupFound;
		public event Evt.ATTClient.FindInformationFoundEventHandler BLEEventATTClientFindInformationFound;
		public event Evt.ATTClient.AttributeValueEventHandler BLEEventATTClientAttributeValue;
		public event Evt.GAP.ScanResponseEventHandler BLEEventGAPScanResponse;
		public event Evt.IO.EventComErrorHandler BLEEventComError;

		/// <summary>
		/// UART packet mode: when on, SendCommand puts one byte holding the packet length in front of
		/// each packet. Parsing is not affected.
		/// </summary>
		public void SetPacketMode(bool packetMode)
		{
			this.packetMode = packetMode;
		}

		/// <summary>
		/// Writes the packet in one Write call. If the write throws, BLEEventComError is raised
		/// instead and the exception is not passed on.
		/// </summary>
		public void SendCommand(SerialPort port, byte[] cmd)
		{
			byte[] bytes = cmd;
			if (packetMode)
			{
				bytes = new byte[cmd.Length + 1];
				bytes[0] = (byte)cmd.Length;
				Array.Copy(cmd, 0, bytes, 1, cmd.Length);
			}
			bool failed = false;
			try
			{
				port.Write(bytes, 0, bytes.Length);
			}
			catch (Exception)
			{
				failed = true;
			}
			if (failed)
				BLEEventComError?.Invoke(this);
		}

		/// <summary>
		/// Feeds one received byte. When it completes a packet, the packet is decoded and the matching
		/// event raised on the calling thread. A first byte whose technology bits are not BLE (0) is
		/// skipped to regain sync. Packets of unknown class/id, or too short for their fields, are
		/// dropped. Always returns 0.
		/// </summary>
		public int Parse(byte ch)
		{
			if (rxCount == 0 && (ch & 0x78) != 0)
				return 0;
			rx[rxCount++] = ch;
			if (rxCount == 4)
				rxSize = 4 + (((rx[0] & 0x07) << 8) | rx[1]);
			if (rxCount >= 4 && rxCount == rxSize)
			{
				rxCount = 0;
				Dispatch();
			}
			return 0;
		}

		private void Dispatch()
		{
			var r = new Reader(rx, 4, rxSize - 4);
			// Key: 0x10000 for events, then class id << 8, then command/event id.
			int key = ((rx[0] & 0x80) != 0 ? 0x10000 : 0) | (rx[2] << 8) | rx[3];
			switch (key)
			{
				case 0x00001: { var a = new Rsp.System.HelloEventArgs(); if (r.Ok) BLEResponseSystemHello?.Invoke(this, a); break; }
				case 0x00002: { var a = new Rsp.System.AddressGetEventArgs(r.Bytes(6)); if (r.Ok) BLEResponseSystemAddressGet?.Invoke(this, a); break; }
				case 0x00300: { var a = new Rsp.Connection.DisconnectEventArgs(r.U8(), r.U16()); if (r.Ok) BLEResponseConnectionDisconnect?.Invoke(this, a); break; }
				case 0x00302: { var a = new Rsp.Connection.UpdateEventArgs(r.U8(), r.U16()); if (r.Ok) BLEResponseConnectionUpdate?.Invoke(this, a); break; }
				case 0x00401: { var a = new Rsp.ATTClient.ReadByGroupTypeEventArgs(r.U8(), r.U16()); if (r.Ok) BLEResponseATTClientReadByGroupType?.Invoke(this, a); break; }
				case 0x00403: { var a = new Rsp.ATTClient.FindInformationEventArgs(r.U8(), r.U16()); if (r.Ok) BLEResponseATTClientFindInformation?.Invoke(this, a); break; }
				case 0x00404: { var a = new Rsp.ATTClient.ReadByHandleEventArgs(r.U8(), r.U16()); if (r.Ok) BLEResponseATTClientReadByHandle?.Invoke(this, a); break; }
				case 0x00405: { var a = new Rsp.ATTClient.AttributeWriteEventArgs(r.U8(), r.U16()); if (r.Ok) BLEResponseATTClientAttributeWrite?.Invoke(this, a); break; }
				case 0x00601: { var a = new Rsp.GAP.SetModeEventArgs(r.U16()); if (r.Ok) BLEResponseGAPSetMode?.Invoke(this, a); break; }
				case 0x00602: { var a = new Rsp.GAP.DiscoverEventArgs(r.U16()); if (r.Ok) BLEResponseGAPDiscover?.Invoke(this, a); break; }
				case 0x00603: { var a = new Rsp.GAP.ConnectDirectEventArgs(r.U16(), r.U8()); if (r.Ok) BLEResponseGAPConnectDirect?.Invoke(this, a); break; }
				case 0x00604: { var a = new Rsp.GAP.EndProcedureEventArgs(r.U16()); if (r.Ok) BLEResponseGAPEndProcedure?.Invoke(this, a); break; }
				case 0x00607: { var a = new Rsp.GAP.SetScanParametersEventArgs(r.U16()); if (r.Ok) BLEResponseGAPSetScanParameters?.Invoke(this, a); break; }
				case 0x10300: { var a = new Evt.Connection.StatusEventArgs(r.U8(), r.U8(), r.Bytes(6), r.U8(), r.U16(), r.U16(), r.U16(), r.U8()); if (r.Ok) BLEEventConnectionStatus?.Invoke(this, a); break; }
				case 0x10304: { var a = new Evt.Connection.DisconnectedEventArgs(r.U8(), r.U16()); if (r.Ok) BLEEventConnectionDisconnected?.Invoke(this, a); break; }
				case 0x10401: { var a = new Evt.ATTClient.ProcedureCompletedEventArgs(r.U8(), r.U16(), r.U16()); if (r.Ok) BLEEventATTClientProcedureCompleted?.Invoke(this, a); break; }
				case 0x10402: { var a = new Evt.ATTClient.GroupFoundEventArgs(r.U8(), r.U16(), r.U16(), r.Array8()); if (r.Ok) BLEEventATTClientGroupFound?.Invoke(this, a); break; }
				case 0x10404: { var a = new Evt.ATTClient.FindInformationFoundEventArgs(r.U8(), r.U16(), r.Array8()); if (r.Ok) BLEEventATTClientFindInformationFound?.Invoke(this, a); break; }
				case 0x10405: { var a = new Evt.ATTClient.AttributeValueEventArgs(r.U8(), r.U16(), r.U8(), r.Array8()); if (r.Ok) BLEEventATTClientAttributeValue?.Invoke(this, a); break; }
				case 0x10600: { var a = new Evt.GAP.ScanResponseEventArgs((sbyte)r.U8(), r.U8(), r.Bytes(6), r.U8(), r.U8(), r.Array8()); if (r.Ok) BLEEventGAPScanResponse?.Invoke(this, a); break; }
			}
		}

		/// <summary>
		/// Reads little-endian fields from a payload. Reading past the end gives zeros or empty arrays
		/// and clears Ok, so a short packet can be dropped before any handler sees it.
		/// </summary>
		private class Reader
		{
			private readonly byte[] buf;
			private int pos;
			private readonly int end;
			public bool Ok = true;

			public Reader(byte[] buf, int start, int length)
			{
				this.buf = buf;
				this.pos = start;
				this.end = start + length;
			}

			public byte U8()
			{
				if (pos >= end) { Ok = false; return 0; }
				return buf[pos++];
			}

			public ushort U16()
			{
				int lo = U8();
				int hi = U8();
				return (ushort)(lo | (hi << 8));
			}

			public byte[] Bytes(int n)
			{
				if (pos + n > end) { Ok = false; return new byte[0]; }
				var a = new byte[n];
				Array.Copy(buf, pos, a, 0, n);
				pos += n;
				return a;
			}

			/// <summary>
			/// uint8array: one length byte, then that many bytes.
			/// </summary>
			public byte[] Array8()
			{
				return Bytes(U8());
			}
		}

		public byte[] BLECommandSystemReset(byte boot_in_dfu) { return Packet(0, 0, U8(boot_in_dfu)); }
		public byte[] BLECommandSystemHello() { return Packet(0, 1); }
		public byte[] BLECommandSystemAddressGet() { return Packet(0, 2); }
		public byte[] BLECommandConnectionDisconnect(byte connection) { return Packet(3, 0, U8(connection)); }
		public byte[] BLECommandATTClientReadByGroupType(byte connection, ushort start, ushort end, byte[] uuid) { return Packet(4, 1, U8(connection), U16(start), U16(end), Array8(uuid)); }
		public byte[] BLECommandATTClientFindInformation(byte connection, ushort start, ushort end) { return Packet(4, 3, U8(connection), U16(start), U16(end)); }
		public byte[] BLECommandATTClientReadByHandle(byte connection, ushort chrhandle) { return Packet(4, 4, U8(connection), U16(chrhandle)); }
		public byte[] BLECommandATTClientAttributeWrite(byte connection, ushort atthandle, byte[] data) { return Packet(4, 5, U8(connection), U16(atthandle), Array8(data)); }
		public byte[] BLECommandGAPDiscover(byte mode) { return Packet(6, 2, U8(mode)); }
		public byte[] BLECommandGAPConnectDirect(byte[] address, byte addr_type, ushort conn_interval_min, ushort conn_interval_max, ushort timeout, ushort latency) { return Packet(6, 3, Address(address), U8(addr_type), U16(conn_interval_min), U16(conn_interval_max), U16(timeout), U16(latency)); }
		public byte[] BLECommandGAPEndProcedure() { return Packet(6, 4); }
		public byte[] BLECommandGAPSetScanParameters(ushort scan_interval, ushort scan_window, byte active) { return Packet(6, 7, U16(scan_interval), U16(scan_window), U8(active)); }

		/// <summary>
		/// Header for a command (message type 0, technology 0) followed by the fields in order.
		/// </summary>
		private static byte[] Packet(byte classId, byte commandId, params byte[][] fields)
		{
			int length = 0;
			foreach (var f in fields)
				length += f.Length;
			var packet = new byte[4 + length];
			packet[0] = (byte)((length >> 8) & 0x07);
			packet[1] = (byte)length;
			packet[2] = classId;
			packet[3] = commandId;
			int pos = 4;
			foreach (var f in fields)
			{
				Array.Copy(f, 0, packet, pos, f.Length);
				pos += f.Length;
			}
			return packet;
		}

		private static byte[] U8(byte value)
		{
			return new byte[] { value };
		}

		private static byte[] U16(ushort value)
		{
			return new byte[] { (byte)value, (byte)(value >> 8) };
		}

		private static byte[] Array8(byte[] data)
		{
			if (data == null)
				throw new ArgumentNullException(nameof(data));
			if (data.Length > 255)
				throw new ArgumentException("A uint8array holds at most 255 bytes.", nameof(data));
			var a = new byte[data.Length + 1];
			a[0] = (byte)data.Length;
			Array.Copy(data, 0, a, 1, data.Length);
			return a;
		}

		private static byte[] Address(byte[] address)
		{
			if (address == null)
				throw new ArgumentNullException(nameof(address));
			if (address.Length != 6)
				throw new ArgumentException("A Bluetooth address is 6 bytes.", nameof(address));
			return (byte[])address.Clone();
		}
	}
}
