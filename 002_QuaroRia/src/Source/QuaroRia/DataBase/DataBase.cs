/*
 * An internal class with no fields and an empty parameterless constructor.
 */
namespace MobiServer.Devices.DataBase
{
	class DataBase
	{
		public DataBase()
		{
		}
	}
}
