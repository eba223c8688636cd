using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Editors;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Messages;

namespace Graphics.Objects
{
    /// <summary>
    /// One tab of a tab control: its header (text or language key), the screen it shows (Path),
    /// whether it is enabled and visible (expressions, which may follow tags) and its hot key.
    /// A change of a part is raised under the part's name.
    /// </summary>
    [DataContract(Name = "GTabItem", Namespace = "Graphics.Objects")]
    public class GTabItem : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty
    {
        [DataMember(Name = "Header")]
        private GItem header = new GItem();

        [DataMember(Name = "Path")]
        private string path = string.Empty;

        [DataMember(Name = "IsEnabled")]
        private GBool isEnabled = new GBool { Expression = "TRUE" };

        [DataMember(Name = "IsVisible")]
        private GBool isVisible = new GBool { Expression = "TRUE" };

        [DataMember(Name = "HotKey")]
        private GHotKeys hotKey = new GHotKeys();

        private bool isCommonPropertyEqual = true;

        [OnDeserialized]
        private void OnTabItemDeserialized(StreamingContext context)
        {
            header ??= new GItem();
            path ??= string.Empty;
            isEnabled ??= new GBool { Expression = "TRUE" };
            isVisible ??= new GBool { Expression = "TRUE" };
            hotKey ??= new GHotKeys();
        }

        /// <summary>The tab's header.</summary>
        public GItem PHeader
        {
            get => header;
            set { header = value; SetChanged(nameof(PHeader)); }
        }

        /// <summary>The screen shown in the tab (its path in the project).</summary>
        public string Path
        {
            get => path;
            set
            {
                if (path == value)
                    return;
                if (!InUndoRedo)
                    SetChanging(nameof(Path));
                path = value ?? string.Empty;
                SetChanged(nameof(Path));
            }
        }

        /// <summary>The screen shown in the tab, by the name the editor compares with a document's full name.</summary>
        public string Name => Path;

        public GBool IsEnabled
        {
            get => isEnabled;
            set { isEnabled = value; SetChanged(nameof(IsEnabled)); }
        }

        public GBool IsVisible
        {
            get => isVisible;
            set { isVisible = value; SetChanged(nameof(IsVisible)); }
        }

        public GHotKeys HotKey
        {
            get => hotKey;
            set { hotKey = value; SetChanged(nameof(HotKey)); }
        }

        /// <summary>
        /// The expressions of the tab belong to the tab control (they are evaluated for it).
        /// </summary>
        public void LoadComponentData(AbstractGObject owner)
        {
            isEnabled.Container = owner;
            isVisible.Container = owner;
            if (header.Header != null)
                header.Header.Container = owner;
        }

        /// <summary>
        /// Lets the expressions go from the tab control.
        /// </summary>
        public void CleanContainer()
        {
            isEnabled.Container = null;
            isVisible.Container = null;
            if (header.Header != null)
                header.Header.Container = null;
        }

        /// <summary>
        /// Follows the changes of the parts (changing events too while not subscribed, for
        /// undo).
        /// </summary>
        public void SetNotificationChanges(bool subscribed)
        {
            header.RegisterOnPropertyChanged(OnPartChanged);
            isEnabled.RegisterOnPropertyChanged(OnPartChanged);
            isVisible.RegisterOnPropertyChanged(OnPartChanged);
            hotKey.RegisterOnPropertyChanged(OnPartChanged);
            if (!subscribed)
            {
                header.RegisterOnPropertyChanging(OnPartChanging);
                isEnabled.RegisterOnPropertyChanging(OnPartChanging);
                isVisible.RegisterOnPropertyChanging(OnPartChanging);
                hotKey.RegisterOnPropertyChanging(OnPartChanging);
            }
        }

        private string PartName(object part)
        {
            return part == header ? nameof(PHeader) : part == isEnabled ? nameof(IsEnabled) : part == isVisible ? nameof(IsVisible) : nameof(HotKey);
        }

        private void OnPartChanged(object sender, PropertyChangedEventArgs e)
        {
            SetChanged(PartName(sender));
        }

        private void OnPartChanging(object sender, PropertyChangingEventArgs e)
        {
            SetChanging(PartName(sender));
        }

        /// <summary>Takes the header, screen and expressions of another tab.</summary>
        public void SetValue(object newValue, string propertyName)
        {
            if (!(newValue is GTabItem other))
                return;
            PHeader = other.header.Clone() as GItem;
            Path = other.path;
            IsEnabled = other.isEnabled.Clone() as GBool;
            IsVisible = other.isVisible.Clone() as GBool;
            HotKey = other.hotKey.Clone() as GHotKeys;
        }

        public object Clone()
        {
            return new GTabItem
            {
                header = header.Clone() as GItem,
                path = path,
                isEnabled = isEnabled.Clone() as GBool,
                isVisible = isVisible.Clone() as GBool,
                hotKey = hotKey.Clone() as GHotKeys
            };
        }

        /// <summary>0 for a tab showing the same screen with the same header.</summary>
        public int CompareTo(object obj)
        {
            if (!(obj is GTabItem other))
                return 1;
            return string.Equals(path, other.path, StringComparison.OrdinalIgnoreCase) && header.CompareTo(other.header) == 0 ? 0 : 1;
        }

        [Browsable(false)]
        public virtual bool IsCommonPropertyEqual
        {
            get => isCommonPropertyEqual;
            set
            {
                if (isCommonPropertyEqual == value)
                    return;
                isCommonPropertyEqual = value;
                SetChanged(nameof(IsCommonPropertyEqual));
            }
        }

        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }

        [Browsable(false)]
        public bool HasError => isEnabled.HasError || isVisible.HasError;

        /// <summary>Validates the enabled and visible expressions.</summary>
        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            bool result = isEnabled.Validate(isEnabled.Expression, ref errors, propertyName + " IsEnabled", objectName, fileName, filePath);
            result &= isVisible.Validate(isVisible.Expression, ref errors, propertyName + " IsVisible", objectName, fileName, filePath);
            return result;
        }
    }
}
