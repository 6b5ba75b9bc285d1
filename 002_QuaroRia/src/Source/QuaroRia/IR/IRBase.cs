using System;
using MobiServer.Devices.IR.Data;

namespace MobiServer.Devices.IR.Data
{
	/// <summary>
	/// Holds the information about the IR signals/transmissions
	/// </summary>
	public class Base
	{
		/// <summary>
		/// ToArray always writes this as the first element, and Parse returns null if the first
		/// element is anything else.
		/// </summary>
		public const string Header = "IR";
		public const int DATA_LENGTH = 240;

		private string state;
		private string category;
		private string product;
		private string command;
		private byte[] bytes;
		private int port;

		/// <summary>
		/// Holds all the information about the trasmitted or recevied IR data.
		/// If the transmitted data do not have the command parameters (id, model) - it is assigned to a blank string "".
		/// If the length of the data is less then 240 - then ignore them, will cause error.
		/// </summary>
		/// <param name="state">Device was attached or dettached,
		///	incomming or outgoing IR signal?</param>
		/// <param name="category">Category of the device: TV, STEREO, DVD etc..</param>
		/// <param name="product">The company whose faceplate and data we received: SONY, PHILIPS etc..</param>
		/// <param name="command">IR command id from the database</param>
		public Base(string state, string category, string product, string command, int port, byte[] data)
		{
			this.state = state;
			this.category = category;
			this.product = product;
			this.command = command;
			this.port = port;
			// The array is stored as given and not copied, so later changes by the caller show
			// through IRBytes.
			this.bytes = data;
		}

		/// <summary>
		/// Holds all the information about the trasmitted or recevied IR data.
		/// If the transmitted data do not have the command parameters (id, model) - it is assigned to a blank string "".
		/// If the length of the data is less then 240 - then ignore them, will cause error.
		/// </summary>
		/// <param name="state">Device was attached or dettached,
		///	incomming or outgoing IR signal?</param>
		/// <param name="category">Category of the device: TV, STEREO, DVD etc..</param>
		/// <param name="product">The company whose faceplate and data we received: SONY, PHILIPS etc..</param>
		/// <param name="command">IR command id from the database</param>
		public Base(string state, string category, string product, string command, int port)
		{
			this.state = state;
			this.category = category;
			this.product = product;
			this.command = command;
			this.bytes = null;
			this.port = port;
		}

		public Base(string state, string category, string product, string command)
		{
			this.state = state;
			this.category = category;
			this.product = product;
			this.command = command;
			this.bytes = null;
			// Port 1 is the default when none is given, including arrays of four or five elements
			// in Parse.
			this.port = 1;
		}

		public Base(string state, string category, string product)
		{
			this.state = state;
			this.category = category;
			this.product = product;
			this.command = "";
			this.bytes = null;
			this.port = 1;
		}

		#region Properties

		/// <summary>
		/// Denote what trasmission has taken place: sent IR, recieved IR or setup
		/// </summary>
		public string State
		{
			get
			{
				return state;
			}
			set
			{
				this.state = value;
			}
		}
		/// <summary>
		/// What is trasmitted: TV, VCR, LIGHT etc..
		/// </summary>
		public string Category
		{
			get
			{
				return category;
			}
		}
		/// <summary>
		/// Which company has sent IR: Sony, Philips, Toshiba, Wieland, Zenitec etc...
		/// </summary>
		public string Product
		{
			get
			{
				return product;
			}
		}
		/// <summary>
		/// Which command was transmitted: Power ON, Volume UP, etc..
		/// </summary>
		public string Command
		{
			get
			{
				return command;
			}
		}
		/// <summary>
		/// IR data coresponding to certain command
		/// </summary>
		public byte[] IRBytes
		{
			get
			{
				return this.bytes;
			}
			set
			{
				this.bytes = value;
			}
		}

		public int Port
		{
			get
			{
				return this.port;
			}
			set
			{
				this.port = value;
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Returns string array representing this IRData
		/// </summary>
		/// <returns></returns>
		public string[] ToArray()
		{
			// Stays null for States.Set or any other unlisted state, so callers must handle a null
			// result.
			string[] args = null;

			switch(this.State)
			{
				case States.Attach:
				case States.Dettach:
					args = new string[]{ Header, State, Category, Product };
					break;
				case States.In:
				case States.Out:
					// Port is never written, so passing this array back to Parse gives port 1
					// whatever the original port was.
					args = new string[]{ Header, State, Category, Product, Command };
					break;
			}

			return args;
		}

		/// <summary>
		/// Returns instance of IRData if the array is parsable, otherwise null.
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		public static Base Parse(string[] args)
		{
			// A null array, fewer than four elements or a bad port all throw here and end as a
			// null return.
			try
			{
				if (args[0] != Header)
					return null;

				Base info = null;

				string state = args[1];
				string category = args[2];
				string product = args[3];

				// Exactly four elements means no command, so the command becomes an empty string
				// and the port 1.
				if (args.Length < 5)
				{
					info = new Base(state, category, product);
				}
				else if (args.Length < 6)
				{
					string command = args[4];

					info = new Base(state, category, product, command);
				}
				else
				{
					// Six or more elements means the sixth is the port, and anything after it is
					// ignored.
					string command = args[4];
					// Throws on text such as "abc" or a value outside the int range, which the
					// catch turns into null.
					int port = int.Parse(args[5]);

					info = new Base(state, category, product, command, port);

				}
				return info;
			}
			catch (Exception)
			{
				return null;
			}
		}



		#endregion

	}

	/// <summary>
	/// Represents the method that will handle the IR receiving event.
	/// </summary>
	public delegate void IRReceiveHandler(object sender, IREventArgs e);

	/// <summary>
	/// Represents the method that will handle the IR sending event.
	/// </summary>
	public delegate void IRSendHandler(object sender, IREventArgs e);
}
