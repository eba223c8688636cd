/*
 * Represents an application user that can be serialized as a data contract, raises change
 * notifications for bindings, and stores its password as an uppercase hex MD5 hash. Local users
 * are checked by hashing the supplied text and comparing it with the stored hash, while domain
 * users are checked through SecurityHelper using their login. setNewPassword validates and stores
 * new hashes, and UpdatePasswordSettings keeps a history of earlier ones. The default constructor
 * draws a fresh id from the project settings handler, and the deserialization hook fills in a
 * history list and timestamp that the data lacks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using ConfigSuite.Internationalization;

namespace ConfigSuite.Security
{
	[DataContract(Name = "User", Namespace = "ConfigSuite.Security")]
	public class User : INotifyPropertyChanged, IDisposable
	{
		#region Private member varaibles

		private string name;
		private string login;
		private string password;
		private bool isDomainUser;
		private Profile userProfile;
		private string originalName;
		private long id;
		private DateTime lastPasswordChanged;
		private bool firstLogin;
		/// <summary>
		/// Earlier stored hashes, oldest at index 0: trimming removes from the front and new
		/// entries are appended at the end.
		/// </summary>
		private System.Collections.Generic.List<string> oldPasswords;
		private System.Collections.ObjectModel.ReadOnlyCollection<Profile> listOfUserProfiles;
		private System.Collections.Generic.List<Profile> listOfCopyUserProfiles;


		#endregion

		#region Properites exposed for serialization

		[DataMember(Name = "Name")]
		public string Name
		{
			get { return name; }

			set
			{
				name = value;
				NotifyChanged("Name");
			}
		}

		[DataMember(Name = "Login")]
		public string Login
		{
			get { return login; }

			set
			{
				login = value;
				NotifyChanged("Login");
			}
		}


		[DataMember(Name = "Password")]
		public string Password
		{
			get { return password; }
			set
			{
				password = value;
				NotifyChanged("Password");
			}

		}

		[DataMember(Name = "LastPasswordChanged")]
		public DateTime LastPasswordChanged
		{
			get { return lastPasswordChanged; }
			set
			{
				lastPasswordChanged = value;
			}

		}
		[DataMember(Name = "FirstLogin")]
		public bool FirstLogin
		{
			get { return firstLogin; }
			set
			{
				firstLogin = value;
			}

		}

		[DataMember(Name = "OldPasswords")]
		public System.Collections.Generic.List<string> OldPasswords
		{
			get { return oldPasswords; }
			set
			{
				oldPasswords = value;
			}

		}

		public string OriginalName
		{
			get { return originalName; }

			set
			{
				if (originalName != value)
				{
					originalName = value;
				}
			}
		}

		/// <summary>
		/// Call this before Password is replaced, since it is the outgoing value that goes into the
		/// history. The trim runs before the add, so with RepeatPasswordLast = 3 and four entries,
		/// one is removed and one is added, and the list settles at four.
		/// </summary>
		public void UpdatePasswordSettings(string newPassword)
		{
				if (Password != newPassword)
				{
					LastPasswordChanged = DateTime.Now;
					FirstLogin = true;
					if (OldPasswords.Count > 0)
					{
						if (OldPasswords.Count > ProjectSettings.ProjectSettingsHandler.SecuritySettings.RepeatPasswordLast)
							OldPasswords.RemoveAt(0);
					}
					OldPasswords.Add(Password);
				}

		}


		/// <summary>
		/// Returns an empty string on success or a localized message. Strength is checked first,
		/// then reuse, and the hash is stored only when both checks pass. This method does not
		/// update the history or the timestamp itself.
		/// </summary>
		public string setNewPassword(string sPassword)
		{
			if (!SecurityHelper.CheckStrongPassword(sPassword))
				return ConfigSuite.Internationalization.StringTable.ChangePassword_StrongPasswordError;
			if (!SecurityHelper.CheckRepeatedPassword(this, sPassword))
				return ConfigSuite.Internationalization.StringTable.ChangePassword_RepeatPasswordError;
			Password = EncodePassword(sPassword);
			return "";
		}

		[DataMember(Name = "IsDomainUser")]
		public bool IsDomainUser
		{
			get { return isDomainUser; }
			set
			{
				isDomainUser = value;
				NotifyChanged("IsDomainUser");
			}
		}

		[DataMember(Name = "UserProfile")]
		public Profile UserProfile
		{
			get { return userProfile; }
			set
			{
				// Assigning null always notifies, even when the profile is already null. A
				// different reference notifies, and the same reference does nothing.
				if (value == null || value != userProfile)
				{
					userProfile = value;
					NotifyChanged("UserProfile");
				}
			}
		}

		[DataMember(Name = "Id")]
		public long Id
		{
			get { return id; }

			private set
			{
				id = value;
				NotifyChanged("Id");
			}
		}

		/// <summary>
		/// Public route to the private Id setter, so a change still raises a notification.
		/// </summary>
		public void SetId(long id)
		{
			Id = id;
		}

		public System.Collections.ObjectModel.ReadOnlyCollection<Profile> ListOfUserProfiles
		{
			get
			{
				if (listOfUserProfiles == null)
				{
					// The wrapper is created once and cached. It reflects edits to the handler's
					// list but not a later replacement of that list.
					listOfUserProfiles = new System.Collections.ObjectModel.ReadOnlyCollection<Profile>(ProjectSettings.ProjectSettingsHandler.UserProfiles);
				}
				return listOfUserProfiles;
			}
		}

		public System.Collections.Generic.List<Profile> ListOfCopyUserProfiles
		{
			get
			{
				// Rebuilt on every read, keeping only non-domain profiles.
				listOfCopyUserProfiles = new System.Collections.Generic.List<Profile>();
				foreach (Profile p in ProjectSettings.ProjectSettingsHandler.CopyProfiles)
				{
					if (! p.IsDomainProfile)
					{
						listOfCopyUserProfiles.Add(p);

						// Rebinds the selected profile to the matching copy by name, so it is an
						// element of the returned list. Writing the field directly skips the
						// notification.
						if (userProfile?.Name == p.Name)
						{
							userProfile = p;
						}
					}
				}
				return listOfCopyUserProfiles;
			}
		}

		public void UpdateProfileList()
		{
			// Prompts bindings to read the property again, which rebuilds the copy list.
			NotifyChanged("ListOfCopyUserProfiles");
		}

		#endregion
		public User(string sName, string sLogin, string sPassword) : this() 
		{
			Login = sLogin;
			Name = sName;
			Password = EncodePassword(sPassword);

		}

		/// <summary>
		/// Passes an empty password, which is hashed like any other.
		/// </summary>
		public User(string sName, string sLogin) : this(sName, sLogin, "")
		{
		}

		/// <summary>
		/// Does not chain to the default constructor, so no new id is drawn and the source's id is
		/// reused. copyData gives the copy its own history list.
		/// </summary>
		public User(User oUser)
		{

			firstLogin = true;

			oldPasswords = new System.Collections.Generic.List<string>();
			this.originalName = "";

			if (oUser != this)
			{
				Id = oUser.Id;

				this.copyData(oUser);

			}
		}

		public User()
		{
			firstLogin = true;

			oldPasswords = new System.Collections.Generic.List<string>();
			this.originalName = "";
			// Every default construction consumes an id from the handler.
			this.Id = ProjectSettings.ProjectSettingsHandler.GetNextUserId();
			this.firstLogin = true;
			this.lastPasswordChanged = DateTime.Now;
		}

		public void copyData(User oUser)
		{
			Name = oUser.Name;
			Login = oUser.Login;
			UserProfile = oUser.UserProfile;
			IsDomainUser = oUser.IsDomainUser;
			Password = oUser.Password;
			FirstLogin = oUser.FirstLogin;
			LastPasswordChanged = oUser.LastPasswordChanged;
			OldPasswords = new System.Collections.Generic.List<string>(oUser.OldPasswords);
		}

		public bool IsPasswordCorrect(string sPassword)
		{
			if (!IsDomainUser)
				return (this.Password.CompareTo(EncodePassword(sPassword)) == 0);
			try
			{
				string error = "";
				return SecurityHelper.IsValidePassword(ref error, this.Login, sPassword);
			}
			catch (Exception e)
			{
				// Any failure from the domain check counts as a wrong password, and the error text
				// is discarded.
				return false;
			}
		}

		public bool IsPasswordCorrect(string sPassword, ref string error)
		{
			if (!IsDomainUser)
				return this.Password.CompareTo(EncodePassword(sPassword)) == 0;
			try
			{
				// The error text from SecurityHelper comes back through the ref parameter. If an
				// exception is thrown, error is left unchanged.
				return SecurityHelper.IsValidePassword(ref error, this.Login, sPassword);
			}
			catch (Exception e)
			{
				return false;
			}
		}

		/// <summary>
		/// Funkcja koduje haslo
		/// </summary>
		public string EncodePassword(string sPassword)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			using (System.Security.Cryptography.MD5 md5Hash = System.Security.Cryptography.MD5.Create())
			{
				byte[] data = md5Hash.ComputeHash(System.Text.Encoding.Default.GetBytes(sPassword));
				for (int i = 0; i < data.Length; i++)
					sb.Append(data[i].ToString("X2"));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Proto transfer moves the stored hash as it is, without hashing it again.
		/// </summary>
		public string GetPasswordToProto()
		{
			return Password;
		}

		public void setPasswordFromProto(string password)
		{
			Password = password;
		}

		#region Serialization and Version Backward compatibility
		// If some members are null, we can set proper value in this functions
		// To set proper version backward and null-members candidates for use this functions

		[OnDeserialized]
		private void OnDeserializedMethod(StreamingContext c)
		{
			// When the history is missing, it is created empty and the timestamp is reset.
			// Otherwise, a default MinValue timestamp is replaced with the current time.
			if (oldPasswords == null)
			{
				oldPasswords = new System.Collections.Generic.List<string>();
				LastPasswordChanged = DateTime.Now;
			}
			else if (LastPasswordChanged == DateTime.MinValue)
				LastPasswordChanged = DateTime.Now;
		}

		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
		private void NotifyChanged(string propertyName)
		{
			// Raises the event only when there are subscribers. LastPasswordChanged, FirstLogin
			// and OldPasswords never notify.
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}


		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Repeated Dispose calls return here, so the fields are cleared only once.
			if (_disposed)
				return;
			if (disposing) {
				login = null;
				name = null;
				originalName = null;
				password = null;
			}
			_disposed = true;
		}

		#region IDisposable Members

		private bool _disposed = false;

		#endregion
	}
}
