using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using System;
using System.IO;
using System.Runtime.Serialization;

namespace Editors.PropertyObjects
{
    /// <summary>
    /// Data contract serialization writes only the fields marked DataMember, so CsvLastTicks is not
    /// stored and comes back as 0 rather than -1 after deserialization.
    /// </summary>
    [DataContract(Name = "CsvPropConfig", Namespace = "Editors.PropertyObjects")]
    public class CsvPropConfig : AbstractPropertyContainer, IComparable, ICloneable, IDisposable
    {
        #region Fields

        [DataMember(Name = "Path")]
        private string m_sPath = "";

        [DataMember(Name = "Separator")]
        private string m_sSeparator = ";";

        [DataMember(Name = "IsReadOnly")]
        private bool m_bIsReadOnly = true;

        [DataMember(Name = "AutomaticReload")]
        private bool m_bAutomaticReload = false;

        [DataMember(Name = "RelativePath")]
        private bool m_bRelativePath = false;
        #endregion

        #region Constructor
        public CsvPropConfig()
        {
            // The project-wide export separator replaces the field default of ";" whenever the
            // object is built through this constructor.
            m_sSeparator = ProjectSettingsHandler.ExportSeparator;
        }
        #endregion
        #region Properties


        /// <summary>
        /// Defines the path where the file will be saved
        /// </summary>
        public string Path
        {
            get { return this.m_sPath; }
            set
            {
                if (this.m_sPath != value)
                {
                    this.SetChanging("Path");
                    this.m_sPath = value;
                    this.SetChanged("Path");
                }

            }
        }

        /// <summary>
        /// Defines the full path
        /// </summary>
        public string FullPath
        {
            get
            {
                if (this.RelativePath)
                {
                    // A relative path is resolved against the project path each time this is read,
                    // so the result follows later changes to the project location.
                    return Paths.GetPathAbsolutFromProjectPath(this.Path, "");
                }
                else
                    return this.m_sPath;
            }
        }

        /// <summary>
        /// Deinfes the seperator which is used to seperate the colums
        /// </summary>
        public string Separator
        {
            get { return this.m_sSeparator; }
            set
            {
                if (this.m_sSeparator != value)
                {
                    this.SetChanging("Separator");
                    this.m_sSeparator = value;
                    this.SetChanged("Separator");
                }

            }
        }

        
        /// <summary>
        /// Defines if the file may be overridden
        /// </summary>
        public bool IsReadOnly
        {
            get { return this.m_bIsReadOnly; }
            set
            {

                if (this.m_bIsReadOnly != value)
                {
                    this.SetChanging("IsReadOnly");
                    this.m_bIsReadOnly = value;
                    this.SetChanged("IsReadOnly");
                }

            }
        }

        /// <summary>
        /// Defines ifthe file can be skipped if a job was executed before
        /// </summary>
        public bool AutomaticReload
        {
            get { return this.m_bAutomaticReload; }
            set
            {
                if (this.m_bAutomaticReload != value)
                {
                    this.SetChanging("AutomaticReload");
                    this.m_bAutomaticReload = value;
                    this.SetChanged("AutomaticReload");
                }

            }
        }

        /// <summary>
        /// Defines if the path is defined relative to the projectpath. When this flag is set the path property changes as well.
        /// </summary>
        public bool RelativePath
        {
            get { return this.m_bRelativePath; }

            set
            {
                if (this.m_bRelativePath != value)
                {
                    this.SetChanging("RelativePath");
                    this.m_bRelativePath = value;
                    // The stored path is converted in the same step as the flag changes, so Path
                    // and RelativePath always agree. Raising no SetChanging for Path keeps one
                    // change step covering both values.
                    this.m_sPath = Kernel.Helpers.Paths.ChangePathMode(this.m_sPath, Kernel.Helpers.Paths.ProjectPath, this.m_bRelativePath);
                    this.SetChanged("RelativePath");
                    this.SetChanged("Path");

                }
            }
        }

        /// <summary>
        /// Represents the ticks, when the csv file has been last modified
        /// </summary>
        /// <remarks>When creating Csv File this celles are set to -1</remarks>
        public long CsvLastTicks = -1;
        #endregion
        #region Methods

        public virtual object Clone()
        {
            // Activator creates the runtime type so a derived class gets a clone of its own type,
            // but only the five properties below are copied into it.
            object newObj = Activator.CreateInstance(this.GetType());
            ((CsvPropConfig)newObj).Path = this.Path;
            ((CsvPropConfig)newObj).Separator = this.Separator;
            ((CsvPropConfig)newObj).IsReadOnly = this.IsReadOnly;
            ((CsvPropConfig)newObj).AutomaticReload = this.AutomaticReload;
            ((CsvPropConfig)newObj).RelativePath = this.RelativePath;
            return newObj;
        }

        /// <summary>
        /// CompareTo methode.
        /// This methode is used by the AbstractPropertyContainer
        /// to compare to properties or all properties to another.
        /// <param name="obj"></param>
        /// </summary>
        /// <see cref="Editors.PropertyObjects">AbstractPropertyContainer</see>

        public int CompareTo(object obj)
        {
            CsvPropConfig helper = obj as CsvPropConfig;
            if (helper == null)
            {
                return 1;
            }

            // RelativePath and CsvLastTicks are left out of the comparison, so two configs that
            // differ only in those still count as equal. The result is only 0 or 1, which is
            // enough to test equality but gives no usable sort order.
            if (this.AutomaticReload.CompareTo(helper.AutomaticReload) == 0
            && this.IsReadOnly.CompareTo(helper.IsReadOnly) == 0
                && this.Path.CompareTo(helper.Path) == 0
                && this.Separator.CompareTo(helper.Separator) == 0
                )
            {
                return 0;
            }
            else
            {
                return 1;
            }

        }

        /// <summary>
        /// Dispose methode.
        /// This methode is used by the 
        /// to dispose native ressources and to unadvice the events.
        /// Base methode: AbstractPropertyContainer.Dispose(bool disposing)
        /// <param name="disposing"></param>
        /// </summary>
        /// <see cref="Editors.PropertyObjects">AbstractPropertyContainer</see>
        protected override void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    // The strings are nulled, so reading Path or FullPath after Dispose returns
                    // null and CompareTo on a disposed object throws.
                    m_sPath = null;
                    m_sSeparator = null;
                }
                // no unmanaged ressources!

                base.Dispose(disposing);

                // The flag is set after base.Dispose, so a second Dispose call does nothing.
                this._disposed = true;
            }
        }
        #endregion
    }
}
