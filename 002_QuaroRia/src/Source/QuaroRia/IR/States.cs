/*
 * State strings that Base.ToArray switches on: Attach or Dettach give four fields, In or Out give
 * five, and Set gives null.
 */
namespace MobiServer.Devices.IR.Data
{
	public class States
	{
		public const string In = "In";
		public const string Out = "Out";
		public const string Set = "Set";
		public const string Attach = "Attach";
		public const string Dettach = "Dettach";
	}
}
