/*
 * Holds a set of settings as plain read-write properties, each backed by a private field with no
 * validation or conversion, so whatever a caller assigns is returned unchanged.
 */
namespace DorvaRex
{
	public class Configuration
	{
		private string ipAddress;

		private string connType;

		private string user;

		private string password;

		private int timeout;

		private bool forceDonwloadPoints;

		private string tiaProjectPath;

		private string getSymbols;

		public string IpAddress
		{
			get
			{
				return this.ipAddress;
			}
			set
			{
				this.ipAddress = value;
			}
		}

		public string ConnType
		{
			get
			{
				return this.connType;
			}
			set
			{
				this.connType = value;
			}
		}

		public string User
		{
			get
			{
				return this.user;
			}
			set
			{
				this.user = value;
			}
		}

		public string Password
		{
			get
			{
				return this.password;
			}
			set
			{
				this.password = value;
			}
		}

		public int Timeout
		{
			get
			{
				return this.timeout;
			}
			set
			{
				this.timeout = value;
			}
		}

		public bool ForceDonwloadPoints
		{
			get
			{
				return this.forceDonwloadPoints;
			}
			set
			{
				this.forceDonwloadPoints = value;
			}
		}

		public string TiaProjectPath
		{
			get
			{
				return this.tiaProjectPath;
			}
			set
			{
				this.tiaProjectPath = value;
			}
		}

		/// <summary>
		/// GetSymbols is a string-valued property, not a method; it stores and returns text exactly
		/// as given.
		/// </summary>
		public string GetSymbols
		{
			get
			{
				return this.getSymbols;
			}
			set
			{
				this.getSymbols = value;
			}
		}

		/// <summary>
		/// The empty constructor sets nothing, so strings stay null, Timeout stays 0 and
		/// ForceDonwloadPoints stays false until assigned.
		/// </summary>
		public Configuration()
		{
		}
	}
}
