/*
 * Wraps one IR.Data.Base as EventArgs for the IRReceiveHandler and IRSendHandler delegates,
 * exposed through a get-only property.
 */
using System;

namespace MobiServer.Devices.IR.Data
{
	/// <summary>
	/// IR event.
	/// </summary>
	public class IREventArgs : EventArgs
	{
		private IR.Data.Base data;

		public IREventArgs(IR.Data.Base data)
		{
			this.data = data;
		}

		public IR.Data.Base IRData
		{
			get { return data; }
		}
	}
}
