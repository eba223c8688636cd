/*
 * Holds the communication settings an editor shows for a dynamic vector tag. The constructor fixes
 * a list of server names. ValidServerTypes turns that list into name and display-text pairs each
 * time it is read. Groups gathers each supported server's groups under its combo name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;

using Kernel.Helpers;

namespace Editors.PropertyObjects
{
    /// <summary>The prop communication.</summary>
    public class PropCommDynamic : AbstractPropertyContainer
    {
        /// <summary>The m_tag.</summary>
        private Kernel.Tag.DynamicVector m_tag;

        /// <summary>The m_valid servers.</summary>
        private ObservableCollection<string> m_validServers;

        /// <summary>The m_is visible.</summary>
        private Visibility m_isVisible;

        /// <summary>The m_valid server types.</summary>
        private ObservableCollection<KeyValuePair<string, string>> m_validServerTypes;

        /// <summary>Initializes a new instance of the <see cref="PropCommDynamic"/> class.</summary>
        /// <param name="tag">The tag.</param>
        public PropCommDynamic(Kernel.Tag.DynamicVector tag)
        {
            this.m_validServers = new ObservableCollection<string>();
            this.m_validServerTypes = new ObservableCollection<KeyValuePair<string, string>>();

            // The server order is None, then PI, then OpcDA, then Csv.
            this.m_validServers.Add(ServerType.None.ToString());
            // PI is checked once here, so a later change to the PI configuration does not alter
            // this instance's list.
            if (ConfigHelper.HasPIInstalled)
            {
                this.m_validServers.Add(ServerType.PI.ToString());
            }

            this.m_validServers.Add(ServerType.OpcDA.ToString());
            this.m_validServers.Add(ServerType.Csv.ToString());

            this.m_tag = tag;
        }

        /// <summary>Gets the tag.</summary>
        /// <value>The tag.</value>
        public Kernel.Tag.DynamicVector Tag
        {
            get
            {
                return this.m_tag;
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
                // A missing tag gives null rather than an empty collection.
                if (this.Tag == null)
                {
                    return null;
                }

                // The same collection instance is emptied and refilled on every read, so a bound
                // view sees a clear followed by adds.
                this.m_validServerTypes.Clear();
                foreach (string item in this.m_validServers)
                {
                    // Only "None" is shown as localized text; every other server is shown by its
                    // own name.
                    var tmp = new KeyValuePair<string, string>(item, (item == "None" ? StringTable.Communication_None : item));
                    // After the Clear, a match can only come from a name listed twice in
                    // m_validServers.
                    if (!this.m_validServerTypes.Contains(tmp, new CommValuePairComparer()))
                    {
                        this.m_validServerTypes.Add(tmp);
                    }
                }

                return this.m_validServerTypes;
            }

            set
            {
                // A collection set here is still cleared and refilled by the next get.
                this.m_validServerTypes = value;
            }
        }

        public Dictionary<string, List<string>> Groups
        {
            get
            {
                var result = new Dictionary<string, List<string>>();
                foreach (var ed in AbstractEditor.SupportedServers)
                {
                    // Dictionary.Add throws if two supported servers share a ComboName.
                    result.Add(ed.ComboName, ed.Groups.ToList());
                }
                return result;
            }
            // Assigned values are ignored.
            set
            { }
        }
    }
}
