/*
 * Event arguments that carry no data, so only the occurrence of the event is signalled.
 */
using System;
namespace Bluegiga.BLE.Responses.System
{
	public class AesSetkeyEventArgs : EventArgs
	{
		public AesSetkeyEventArgs()
		{
		}
	}
}
