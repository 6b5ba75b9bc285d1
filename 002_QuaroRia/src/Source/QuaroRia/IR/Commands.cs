/*
 * Public byte constants named for read, transmit, acknowledge, data start and end, and four port
 * numbers.
 */
namespace MobiServer.Devices.IR.Data
{
	public class Commands
	{
		public const byte READ = 0x72;
		public const byte TRANSMIT = 0x74;
		public const byte ACK = 0x59;
		public const byte START_DATA = 0x53;
		public const byte END_DATA = 0x45;
		public const byte PORT_1 = 0x31;
		public const byte PORT_2 = 0x32;
		public const byte PORT_3 = 0x33;
		public const byte PORT_4 = 0x34;
	}
}
