/*
 * Adds nothing to AesEncryptEventArgs and passes the byte array straight to its constructor.
 */
namespace Bluegiga.BLE.Responses.System
{
	public class AesCcmEncryptEventArgs : AesEncryptEventArgs
	{
		public AesCcmEncryptEventArgs(byte[] data) : base(data)
		{
		}
	}
}
