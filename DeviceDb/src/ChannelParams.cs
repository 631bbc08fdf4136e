using System;

namespace DeviceDb
{
	[Serializable]
	/// <summary>
	/// Channel parameters.
	/// </summary>
	public class ChannelParams
	{
		/// <summary>
		/// Gets or sets a value indicating whether enable resend last data.
		/// </summary>
		/// <value><c>true</c> if enable resend last data otherwise, <c>false</c>.</value>
		public bool resendData { get; set; }

		/// <summary>
		/// A parameterless constructor keeps the class usable by serializers; resending stays off
		/// by default.
		/// </summary>
		public ChannelParams()
		{
			resendData = false;
		}

		public ChannelParams(bool resendData)
		{
			this.resendData = resendData;
		}
	}
}
