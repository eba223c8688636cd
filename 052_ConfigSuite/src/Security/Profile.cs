/*
 * Holds one serializable user profile: a name, domain details, a set of permission flags and a
 * read-only flag, each raising a property-change notification from its setter so bound views
 * refresh. A new profile draws its Id from ProjectSettingsHandler, while the copy constructor
 * keeps the source's Id, and equality and hashing rest on the Id alone. A profile may hold a list
 * of dependent profiles, and the GetDependent methods combine their flags with its own: a
 * permission is granted if any profile has it, but read-only holds only if all of them are
 * read-only.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using ConfigSuite.ProjectSettings;

namespace ConfigSuite.Security
{
    [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
    [SuppressMessage("ReSharper", "RedundantStringFormatCall")]
    [SuppressMessage("ReSharper", "RedundantEmptyDefaultSwitchBranch")]
    [DataContract(Name = "Profile", Namespace = "ConfigSuite.Security")]
    public class Profile : System.ComponentModel.INotifyPropertyChanged, IGlobalSecurity, System.IDisposable
    {
        /// <summary>
        /// Chains to the parameterless constructor, so a fresh Id is taken from the handler before
        /// the name is set.
        /// </summary>
        public Profile(string sName) : this()
        {
            Name = sName;
        }

        /// <summary>
        /// constructor
        /// </summary>
        public Profile(Profile oProfile)
        {
            // oProfile must not be null, since its Id is read directly. This constructor does not
            // chain to this(), so no new Id is drawn, and the copy equals its source under Equals.
            if (this != oProfile)
            {
                Id = oProfile.Id;
                // DependentProfiles is not copied, so the new profile keeps its own empty list.
                copyData(oProfile);
            }
        }

        /// <summary>
        /// constructor
        /// </summary>
        public Profile()
        {
            Id = ProjectSettingsHandler.GetNextUserProfileId();
        }

        /// <summary>
        /// Changing the Id changes both Equals and GetHashCode, so a profile already stored in a
        /// hashed collection can no longer be found there after this call.
        /// </summary>
        public void SetId(long id)
        {
            Id = id;
        }

        /// <summary>
        /// Copies every data member except Id. Each assignment goes through a setter, so one
        /// PropertyChanged event fires per property. The dependent list is left untouched.
        /// </summary>
        public void copyData(Profile oProfile)
        {
            Name = oProfile.Name;
            DomainName = oProfile.DomainName;
            IsDomainProfile = oProfile.IsDomainProfile;
            CanOpenGraphics = oProfile.CanOpenGraphics;
            CanCloseGraphics = oProfile.CanCloseGraphics;
            CanStartApp = oProfile.CanStartApp;
            CanShutdownApp = oProfile.CanShutdownApp;
            CanSwitchTask = oProfile.CanSwitchTask;
            CanOpenTaskManager = oProfile.CanOpenTaskManager;
            CanEditDoAction = oProfile.CanEditDoAction;
            CanEsign = oProfile.CanEsign;
            IsReadOnly = oProfile.IsReadOnly;
        }

        /// <summary>
        /// Only the Id is compared; two profiles with different names but the same Id are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var dataContractElement = obj as Profile;
            return dataContractElement != null && dataContractElement.Id == Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// Computed from IsDomainProfile and never stored; its change notice is raised by the
        /// IsDomainProfile setter.
        /// </summary>
        public bool IsEnableName => !IsDomainProfile;

        private string _Name;

        [DataMember(Name = "Name")]
        public string Name
        {
            get => _Name;
            // The notification fires even when the new value equals the old one.
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }

        private string _DomainName;

        [DataMember(Name = "DomainName")]
        public string DomainName
        {
            get => _DomainName;
            set
            {
                _DomainName = value;
                OnPropertyChanged("DomainName");
            }
        }

        private bool _IsDomainProfile;

        [DataMember(Name = "IsDomainProfile")]
        public bool IsDomainProfile
        {
            get => _IsDomainProfile;
            set
            {
                _IsDomainProfile = value;
                OnPropertyChanged("IsDomainProfile");
                // IsEnableName has no setter of its own, so listeners learn of its change only
                // through this extra notice.
                OnPropertyChanged("IsEnableName");
            }
        }

        private bool _CanOpenGraphics;

        [DataMember(Name = "CanOpenGraphics")]
        public bool CanOpenGraphics
        {
            get => _CanOpenGraphics;
            set
            {
                _CanOpenGraphics = value;
                OnPropertyChanged("CanOpenGraphics");
            }
        }


        private bool _CanCloseGraphics;

        [DataMember(Name = "CanCloseGraphics")]
        public bool CanCloseGraphics
        {
            get => _CanCloseGraphics;
            set
            {
                _CanCloseGraphics = value;
                OnPropertyChanged("CanCloseGraphics");
            }
        }


        private bool _CanStartApp;

        [DataMember(Name = "CanStartApp")]
        public bool CanStartApp
        {
            get => _CanStartApp;
            set
            {
                _CanStartApp = value;
                OnPropertyChanged("CanStartApp");
            }
        }

        private bool _CanShutdownApp;

        [DataMember(Name = "CanShutdownApp")]
        public bool CanShutdownApp
        {
            get => _CanShutdownApp;
            set
            {
                _CanShutdownApp = value;
                OnPropertyChanged("CanShutdownApp");
            }
        }


        private bool _CanSwitchTask;

        [DataMember(Name = "CanSwitchTask")]
        public bool CanSwitchTask
        {
            get => _CanSwitchTask;
            set
            {
                _CanSwitchTask = value;
                OnPropertyChanged("CanSwitchTask");
            }
        }

        private bool _CanOpenTaskManager;

        [DataMember(Name = "CanOpenTaskManager")]
        public bool CanOpenTaskManager
        {
            get => _CanOpenTaskManager;
            set
            {
                _CanOpenTaskManager = value;
                OnPropertyChanged("CanOpenTaskManager");
            }
        }


        private bool _CanEditDoAction;

        [DataMember(Name = "CanEditDoAction")]
        public bool CanEditDoAction
        {
            get => _CanEditDoAction;
            set
            {
                _CanEditDoAction = value;
                OnPropertyChanged("CanEditDoAction");
            }
        }

        /// <summary>
        /// Unlike the other flags, which start false, e-signing starts enabled on a newly
        /// constructed profile.
        /// </summary>
        private bool _CanEsign = true;

        [DataMember(Name = "CanEsign")]
        public bool CanEsign
        {
            get => _CanEsign;
            set
            {
                _CanEsign = value;
                OnPropertyChanged("CanEsign");
            }
        }


        private bool _IsReadOnly;

        [DataMember(Name = "IsReadOnly")]
        public bool IsReadOnly
        {
            get => _IsReadOnly;
            set
            {
                _IsReadOnly = value;
                OnPropertyChanged("IsReadOnly");
            }
        }

        private long _Id;

        [DataMember(Name = "Id")]
        public long Id
        {
            get => _Id;
            // Only the constructors and SetId can change the Id.
            private set
            {
                _Id = value;
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Not marked as a DataMember, so it is not serialized. It can become null through the
        /// setter, or after DataContract deserialization, which skips constructors and field
        /// initializers; this is why the GetDependent methods check for null.
        /// </summary>
        private List<Profile> _DependentProfiles = new List<Profile>();
        public List<Profile> DependentProfiles
        {
            get => _DependentProfiles;
            set => _DependentProfiles = value;
        }

        /// <summary>
        /// With dependents named A, B and C this returns "A, B, C", and the profile's own name is
        /// left out. With a null or empty list it returns the profile's own Name instead.
        /// </summary>
        public string GetDependentProfileName()
        {
            var val = "";

            if (DependentProfiles != null && DependentProfiles.Count > 0)
            {
                for (var i = 0; i < DependentProfiles.Count; i++)
                {
                    // Every name except the last is followed by a comma and a space, so the result
                    // has no trailing separator.
                    if (i != (DependentProfiles.Count - 1))
                    {
                        val = val + DependentProfiles[i].Name + ", ";
                    }
                    else
                    {
                        val += DependentProfiles[i].Name;
                    }
                }
            }
            else
            {
                return Name;
            }

            return val;
        }

        /// <summary>
        /// The profile's own flag is OR-ed with each dependent's. For example, own false with
        /// dependents false and true gives true. A null or empty list returns the profile's own
        /// value.
        /// </summary>
        public bool GetDependentCanEditDoAction()
        {
            var Result = CanEditDoAction;

            if (DependentProfiles != null)
            {
                foreach (var profile in DependentProfiles)
                {
                    Result |= profile.CanEditDoAction;
                }
            }

            return Result;
        }

        /// <summary>
        /// Same OR fold as the other permission getters. Because CanEsign starts true, this returns
        /// true unless the flag has been cleared on this profile and on every dependent.
        /// </summary>
        public bool GetDependentCanEsign()
        {
            var Result = CanEsign;

            if (DependentProfiles != null)
            {
                foreach (var profile in DependentProfiles)
                {
                    Result |= profile.CanEsign;
                }
            }

            return Result;
        }

        public bool GetDependentCanOpenGraphics()
        {
            var Result = CanOpenGraphics;

            if (DependentProfiles != null)
            {
                foreach (var profile in DependentProfiles)
                {
                    Result |= profile.CanOpenGraphics;
                }
            }

            return Result;
        }

        public bool GetDependentCanCloseGraphics()
        {
            var Result = CanCloseGraphics;

            if (DependentProfiles != null)
            {
                foreach (var profile in DependentProfiles)
                {
                    Result |= profile.CanCloseGraphics;
                }
            }

            return Result;
        }

        public bool GetDependentCanStartApp()
        {
            var Result = CanStartApp;

            if (DependentProfiles != null)
            {
                foreach (var profile in DependentProfiles)
                {
                    Result |= profile.CanStartApp;
                }
            }

            return Result;
        }

        public bool GetDependentCanShutdownApp()
        {
            var Result = CanShutdownApp;

            if (DependentProfiles != null)
            {
                foreach (var profile in DependentProfiles)
                {
                    Result |= profile.CanShutdownApp;
                }
            }

            return Result;
        }

        public bool GetDependentCanSwitchTask()
        {
            var Result = CanSwitchTask;

            if (DependentProfiles != null)
            {
                foreach (var profile in DependentProfiles)
                {
                    Result |= profile.CanSwitchTask;
                }
            }

            return Result;
        }

        public bool GetDependentCanOpenTaskManager()
        {
            var Result = CanOpenTaskManager;

            if (DependentProfiles != null)
            {
                foreach (var profile in DependentProfiles)
                {
                    Result |= profile.CanOpenTaskManager;
                }
            }

            return Result;
        }

        /// <summary>
        /// Unlike the permission getters, this uses AND, so one dependent that is not read-only
        /// clears the result. For example, own true with dependents true and false gives false,
        /// while an empty list gives the profile's own value.
        /// </summary>
        public bool GetDependentIsReadOnly()
        {
            var Result = IsReadOnly;

            if (DependentProfiles != null)
            {
                foreach (var profile in DependentProfiles)
                {
                    Result &= profile.IsReadOnly;
                }
            }

            return Result;
        }

        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Sends the event with this profile as sender and the given property name; nothing happens
        /// when no handler is attached.
        /// </summary>
        private void OnPropertyChanged(string c)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(c));
        }

        private bool m_IsDisposed;

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// m_IsDisposed makes repeated calls do nothing. Only the two string fields are cleared,
        /// and only when disposing is true, so afterwards Name and DomainName read null while the
        /// flags, Id and dependent list keep their values.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (m_IsDisposed)
                return;

            if (disposing)
            {
                _Name = null;
                _DomainName = null;
            }

            m_IsDisposed = true;
        }
    }
}
