/*
 * Event arguments that hold one byte array, keeping the caller's array reference rather than a
 * copy.
 */
using System;
namespace Bluegiga.BLE.Responses.System
{
	public class AesEncryptEventArgs : EventArgs
	{
		public readonly byte[] data;
		public AesEncryptEventArgs(byte[] data)
		{
			this.data = data;
		}
	}
}
