namespace Editors.PropertyObjects
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;

    using ConfigSuite.Configuration;
    using ConfigSuite.Internationalization;

    using Kernel.Helpers;
    using Kernel.Tag;

    /// <summary>The prop communication.</summary>
    public class PropComm : AbstractPropertyContainer, ICloneable, IComparable, ICommonTagProperty
    {
        /// <summary>The m_tag.</summary>
        private ITag m_tag;

        /// <summary>The m_valid servers.</summary>
        private ObservableCollection<string> m_validServers;

        /// <summary>The m_is visible.</summary>
        private Visibility m_isVisible;

        /// <summary>The m_valid server types.</summary>
        private ObservableCollection<KeyValuePair<string, string>> m_validServerTypes;

        /// <summary>The m_value.</summary>
        private string m_value;

        /// <summary>The m_is common property equal.</summary>
        private bool m_isCommonPropertyEqual;

        /// <summary>The m_is sample property.</summary>
        private bool m_isSampleProperty;

        /// <summary>Initializes a new instance of the <see cref="PropComm"/> class.</summary>
        public PropComm()
        {
            this.m_validServers = new ObservableCollection<string>();
            this.m_validServerTypes = new ObservableCollection<KeyValuePair<string, string>>();
            this.m_value = "";

            this.m_isCommonPropertyEqual = true;
        }

        /// <summary>Initializes a new instance of the <see cref="PropComm"/> class.</summary>
        /// <param name="tag">The tag.</param>
        public PropComm(ITag tag)
        {
            this.m_validServers = new ObservableCollection<string>();
            this.m_validServerTypes = new ObservableCollection<KeyValuePair<string, string>>();
            this.m_value = "";

            this.m_isCommonPropertyEqual = true;
            this.m_tag = tag;
            // The edited value starts as the tag's current communication string, so an unchanged
            // property compares equal to the tag.
            this.m_value = this.m_tag.Comm.ValueString;

            // None and Simulation are always offered; the tag's own server is added only when it has
            // one, so the list never starts with None twice.
            this.m_validServers.Add(ServerType.None.ToString());
            this.m_validServers.Add(ServerType.Simulation.ToString());
            if (this.m_tag.CommUri.Server != ServerType.None.ToString())
            {
                this.m_validServers.Add(this.m_tag.CommUri.Server);
            }
        }

        /// <summary>Gets or sets the tag.</summary>
        /// <value>The tag.</value>
        public ITag Tag
        {
            get
            {
                return this.m_tag;
            }

            set
            {
                this.m_tag = value;

                // Replacing the tag reloads the value directly without raising change
                // notifications, so swapping tags records no undo step.
                this.m_value = this.m_tag.Comm.ValueString;
            }
        }

        /// <summary>Gets or sets the value.</summary>
        /// <value>The value.</value>
        public string CommUri
        {
            get
            {
                return this.m_value;
            }

            set
            {
                // Assigning the same string is ignored, so no change notification or undo entry is
                // produced for a no-op.
                if (this.m_value != value)
                {
                    // During undo or redo the value is restored without SetChanging; raising it here
                    // would record the restore as a new edit.
                    if (this.InUndoRedo)
                    {
                        this.m_value = value;
                        this.SetChanged("CommUri");
                    }
                    else
                    {
                        this.SetChanging("CommUri");
                        this.m_value = value;
                        this.SetChanged("CommUri");
                    }
                }
            }
        }

        /// <summary>Gets or sets the visibility.</summary>
        /// <value>The visibility.</value>
        public Visibility IsVisible
        {
            get
            {
                return this.m_isVisible;
            }

            set
            {
                this.m_isVisible = value;
                this.SetChanged("IsVisible");
            }
        }

        /// <summary>Gets or sets the valid server types.</summary>
        /// <value>The valid server types.</value>
        public ObservableCollection<KeyValuePair<string, string>> ValidServerTypes
        {
            get
            {
                // A working copy of the tag's server, group and item; only its Server is read
                // below, and it is disposed before returning.
                ICommURI comm = new CommURI("");
                comm.Server = this.Tag.CommUri.Server;
                comm.Group = this.Tag.CommUri.Group;
                comm.Item = this.Tag.CommUri.Item;

                // Filter out IT Tuning if tag is not numeric
                if (this.Tag is ITagNumeric)
                {
                    // For a numeric tag Simulation is re-added whenever the list is shorter than the
                    // full ServerType count, which relies on Simulation being the only entry missing
                    // at that point.
                    if (this.m_validServers.Count != Enum.GetValues(typeof(ServerType)).Length)
                    {
                        this.m_validServers.Add(ServerType.Simulation.ToString());
                    }
                }
                else if (this.m_validServers.Count != Enum.GetValues(typeof(ServerType)).Length - 1) // not count None
                {
                    int index = this.m_validServers.IndexOf(ServerType.Simulation.ToString());
                    if (index != -1)
                    {
                        this.m_validServers.RemoveAt(index);
                    }

                    // If the tag already points at Simulation but is not numeric, its communication
                    // is reset to an empty URI so it no longer refers to a server it cannot use.
                    if (comm.Server == ServerType.Simulation.ToString())
                    {
                        if (Tag != null)
                        {
                            ICommURI ccom = new CommURI("");
                            Tag.Comm.Value = ccom.Uri;
                            ccom.Dispose();
                            ccom = null;
                        }
                        else if (this.Tag is DynamicVector)
                        {
                            ((DynamicVector)this.Tag).CommUri = new CommURI("");
                        }
                    }
                }

                // if PI, but no config installed
                if (this.m_validServers.Contains(ServerType.PI.ToString()) && ConfigHelper.HasPIInstalled == false)
                {
                    // The historian entry is dropped whenever its configuration is not installed,
                    // even if the tag's current server named it.
                    this.m_validServers.RemoveAt(this.m_validServers.IndexOf(ServerType.PI.ToString()));
                }

                // Entries are only ever added to m_validServerTypes, never removed, so a server
                // taken out of m_validServers above stays in the exposed list once it has been
                // shown.
                foreach (string item in this.m_validServers)
                {
                    // None is shown with its localized label; every other server shows its own
                    // name as both key and label.
                    var tmp = new KeyValuePair<string, string>(item, (item == "None" ? StringTable.Communication_None : item));
                    if (!this.m_validServerTypes.Contains(tmp, new CommValuePairComparer()))
                    {
                        this.m_validServerTypes.Add(tmp);
                    }
                }

                comm.Dispose();
                comm = null;

                return this.m_validServerTypes;
            }

            set
            {
                this.m_validServerTypes = value;
            }
        }

        public Dictionary<string, List<string>> Groups
        {
            get
            {
                var result = new Dictionary<string, List<string>>();
                // Built fresh on each read; keys are the combo names, and a duplicate combo name
                // would make Add throw.
                foreach (var ed in AbstractEditor.SupportedServers)
                {
                    result.Add(ed.ComboName, ed.Groups.ToList());
                }
                return result;
            }
            set
            { }
        }

        /// <summary>The clone.</summary>
        /// <returns>The <see cref="object"/>.</returns>
        public object Clone()
        {
            // The clone is created through the parameterless constructor, so it carries no value;
            // the tag, visibility and the server list are copied.
            object clone = Activator.CreateInstance(this.GetType());
            ((PropComm)clone).m_tag = this.m_tag;
            ((PropComm)clone).IsVisible = this.IsVisible;
            // Reading ValidServerTypes on the clone runs its getter with the copied tag.
            foreach (var item in this.ValidServerTypes)
            {
                ((PropComm)clone).ValidServerTypes.Add(item);
            }

            return clone;
        }

        /// <summary>The compare to.</summary>
        /// <param name="obj">The obj.</param>
        /// <returns>The <see cref="int"/>.</returns>
        public int CompareTo(object obj)
        {
            // Every instance compares as equal, so sorting leaves order unchanged.
            return 0;
        }

        /// <summary>The set value.</summary>
        /// <param name="newValue">The new value.</param>
        /// <param name="propertyName">The property name.</param>
        public void SetValue(object newValue, string propertyName)
        {
        }

        [System.ComponentModel.Browsable(false)]

        /// <summary>Gets or sets a value indicating whether the common property is equal.</summary>
        public bool IsCommonPropertyEqual
        {
            get
            {
                return this.m_isCommonPropertyEqual;
            }

            set
            {
                if (this.m_isCommonPropertyEqual != value)
                {
                    this.m_isCommonPropertyEqual = value;
                    this.SetChanged("IsCommonPropertyEqual");
                }
            }
        }

        [System.ComponentModel.Browsable(false)]

        /// <summary>Gets or sets a value indicating whether this is a sample property.</summary>
        public bool IsSampleProperty
        {
            get
            {
                return this.m_isSampleProperty;
            }

            set
            {
                this.m_isSampleProperty = value;
            }
        }
    }
}
