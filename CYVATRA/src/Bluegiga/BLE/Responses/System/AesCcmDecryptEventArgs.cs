/*
 * Adds nothing to AesDecryptEventArgs and passes the byte array straight to its constructor.
 */
namespace Bluegiga.BLE.Responses.System
{
	public class AesCcmDecryptEventArgs : AesDecryptEventArgs
	{
		public AesCcmDecryptEventArgs(byte[] data) : base(data)
		{
		}
	}
}
