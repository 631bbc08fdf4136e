/*
 * A queue entry that carries raw command bytes for MyComm's worker thread to send.
 */
using System;
using Bluegiga.BLE;

namespace CYVATRA.DeviceUI.LE.Comm
{
	class CommCmd
    {
        public const UInt16 SEND_DATA = 0;

        public int cmdCode { get; set; }
        public byte[] data;

	}
}
