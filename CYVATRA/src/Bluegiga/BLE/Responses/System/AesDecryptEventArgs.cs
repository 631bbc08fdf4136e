/*
 * Event arguments that hold one byte array, keeping the caller's array reference rather than a
 * copy.
 */
using System;
namespace Bluegiga.BLE.Responses.System
{
	public class AesDecryptEventArgs : EventArgs
	{
		public readonly byte[] data;
		public AesDecryptEventArgs(byte[] data)
		{
			this.data = data;
		}
	}
}
