namespace ConfigSuite.Security
{
	/// <summary>
	/// This class is used in ConfigSuite tools, it will verify every tool-specific right
	/// for the current user and allow or restrict it to use these feature
	/// </summary>
	public class GraphicSecurity : IGraphicSecurity
	{
		/// <summary>
		/// Each right keeps the default value of LocalSecurityConfig until a caller assigns it. The
		/// constructor sets none of them.
		/// </summary>
		private LocalSecurityConfig canEditDoAction;
		private LocalSecurityConfig canOpenThisGraphic;
		private LocalSecurityConfig canCloseThisGraphic;

		/// <summary>
		/// This property represents the right to be able to edit every thing in the tool
		/// </summary>
		public LocalSecurityConfig CanEditDoAction
		{
			get
			{
				return canEditDoAction;
			}
			set
			{
				canEditDoAction=value;
			}
		}

		/// <summary>
		/// This property represents the right to open ini file and see the contents or not
		/// </summary>
		public LocalSecurityConfig CanOpenThisGraphic
		{
			get
			{
				return canOpenThisGraphic;
			}
			set
			{
				canOpenThisGraphic=value;
			}
		}

		/// <summary>
		/// This proeprty represents the right to able to close the exe or not
		/// </summary>
		public LocalSecurityConfig CanCloseThisGraphic
		{
			get
			{
				return canCloseThisGraphic;
			}
			set
			{
				canCloseThisGraphic=value;
			}
		}

		/// <summary>
		/// Default constructor, it will only initialize the components
		/// </summary>
		public GraphicSecurity()
		{
		}
	}
}
