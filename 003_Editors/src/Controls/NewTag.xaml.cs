/*
 * A modal WPF dialog that collects a new tag's name, type, target document, dimension, sizes and
 * dynamic flag through bound properties, then creates the tag through TagManager when OK is
 * confirmed. Every bound setter raises PropertyChanged through SetChanged, and changing Dimension
 * or IsDynamic also refreshes the computed visibility properties, which show or hide the size and
 * dynamic inputs. On OK, the input is checked first. Then, under a lock on the window, the static
 * CanSaveNewTagEvent is raised, SaveNewTag is called, and UpdateNewTagEvent is raised only on
 * success. Subscribers register through the static Register methods, which drop any earlier
 * subscription of the same method and target.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using WPFHelpers;
using WPFHelpers.Dialogs;
using ConfigSuite.Internationalization;
using System.Collections;
using Kernel.Tag;
using System.Windows.Input;

namespace Editors.Controls
{
    /// <summary>
    /// Both receive the tag document chosen in the dialog.
    /// </summary>
    public delegate void CanSaveNewTagHandler(string tagDocument);
    /// <summary>
    /// Raised only after SaveNewTag succeeds, whereas CanSaveNewTagHandler subscribers are called
    /// before the save is attempted.
    /// </summary>
    public delegate void UpdateNewTagHandler(string tagDocument);

    /// <summary>
    /// Logique d'interaction pour NewTag.xaml
    /// </summary>
    public partial class NewTag : Window, INotifyPropertyChanged
    {
        //############################################################# Public Fields ##############################################################

        public static event CanSaveNewTagHandler CanSaveNewTagEvent;

        /// <summary>
        /// Static, so subscribers outlive any single dialog and are notified by every instance.
        /// </summary>
        public static event UpdateNewTagHandler UpdateNewTagEvent;

        //############################################################# Constructors ##############################################################

        public NewTag()
        {
            // Sizes start at 1 before InitializeComponent, so the bound size fields first read 1
            // rather than 0.
            Size1 = 1;
            Size2 = 1;
            Size3 = 1;
            InitializeComponent();
            this.PreviewKeyDown += Window_PreviewKeyDown;
            ConfigurationHelper.SetWindowImage(this, "Suite");
            // Prefers the document named "TAGS"; otherwise takes the first listed one. If none are
            // listed, FirstOrDefault gives null, which the TagDocument getter turns into "".
            if (this.AvailableDocs.Contains("TAGS"))
            {
                this.TagDocument = "TAGS";
            }
            else
            {
                this.TagDocument = this.AvailableDocs.FirstOrDefault();
            }
        }

        public NewTag(string tName) : this()
        {
            // Chained to the parameterless constructor, so the defaults above are set before the
            // name is filled in.
            TagName = tName;
        }

        //############################################################# Event handler ##############################################################

        void btnOk_Click(object a, RoutedEventArgs b)
        {
            if (TagDocument == null || TagDocument.Length == 0)
            {
                CustomMessageBox.Show(this, StringTable.NewTag_SelectDocument, StringTable.Information, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (TagType == null || TagType.Length == 0)
            {
                CustomMessageBox.Show(this, StringTable.NewTag_SelectType, StringTable.Information, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // The name is upper-cased before the lookup, so a TagsMap whose keys are stored
            // upper-case treats "abc" and "ABC" as the same tag. TagName never returns null, so
            // ToUpper cannot fail here.
            if (TagManager.TagsMap.ContainsKey(TagName.ToUpper()))
            {
                CustomMessageBox.Show(this, string.Format(StringTable.NewTag_NameAlreadyExist, TagName));
                return;
            }

            bool locked = false;
            try
            {
                // Serializes the save sequence on this window, and locked records whether the lock
                // was actually taken, so finally releases it only in that case.
                Monitor.Enter(this, ref locked);
                if (CanSaveNewTagEvent != null)
                {
                    // Called before the save so subscribers can react to the target document; a
                    // NewTagException thrown here skips the save.
                    CanSaveNewTagEvent(TagDocument);
                }
                string error = "";
                // On failure, SaveNewTag may report a message through error; an empty error means
                // the dialog stays open without any message.
                if (TagManager.SaveNewTag(TagName, TagType, TagDocument, Dimension, Size1, Size2, Size3, IsDynamic, ref error))
                {
                    if (UpdateNewTagEvent != null)
                    {
                        UpdateNewTagEvent(TagDocument);
                    }
                    Thread.Sleep(100);
                    // Setting DialogResult to true tells a ShowDialog caller that a tag was
                    // created.
                    DialogResult = true;
                    Close();
                }
                else if (!string.IsNullOrEmpty(error))
                {
                    CustomMessageBox.Show(GetWindow(this), error, StringTable.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (NewTagException)
            {
            }
            finally
            {
                if (locked)
                {
                    Monitor.Exit(this);
                }
            }
        }

        void btnCancel_Click(object a, RoutedEventArgs b)
        {
            DialogResult = false;
            Close();
        }

        void Window_PreviewKeyDown(object a, KeyEventArgs b)
        {
            if (b.Key == Key.Return)
            {
                // Enter counts as OK only when OK is enabled and focus is not in a size box or a
                // drop-down item, so Enter there does its normal job. Handled stops the key from
                // also reaching the focused control.
                if (btnOk.IsEnabled && !S1.IsFocused && !S2.IsFocused && !S3.IsFocused && !(b.OriginalSource is ComboBoxItem))
                {
                    b.Handled = true;
                    btnOk_Click(a, b);
                }
            }
            else if (b.Key == Key.Escape)
            {
                btnCancel_Click(a, b);
            }
        }

        //############################################################# MVC PUBLIC PROPERTIES################################################################

        public IList<string> AvailableDocs
        {
            // Rebuilt on every read from TagManager.Managers, leaving out the manager keyed
            // "SystemTags" in any letter case.
            get
            {
                IList<string> result = new List<string>();
                foreach (KeyValuePair<string, TagManager> mg in TagManager.Managers)
                {
                    if (mg.Key.ToUpper() != "SystemTags".ToUpper()) result.Add(mg.Key);
                }
                return result;
            }
        }

        private string _tagName;

        public string TagName
        {
            // Never returns null, so callers can use Length and ToUpper without checks.
            get { if (_tagName != null) return _tagName; return ""; }
            set
            {
                _tagName = value;
                SetChanged("TagName");
            }
        }

        private string _tagType;

        public string TagType
        {
            get { if (_tagType != null) return _tagType; return ""; }
            set
            {
                _tagType = value;
                SetChanged("TagType");
            }
        }

        private string _tagDocument;

        public string TagDocument
        {
            get { if (_tagDocument != null) return _tagDocument; else return ""; }
            set
            {
                _tagDocument = value;
                SetChanged("TagDocument");
            }
        }

        private int _dimension;

        public int Dimension
        {
            get
            {
                return _dimension;
            }
            set
            {
                // Returning early on an equal value keeps IsDynamic as it is when the same
                // dimension is picked again.
                if (_dimension == value)
                {
                    return;
                }
                // Every real change of dimension clears the dynamic flag. For example, going from
                // 1 with IsDynamic set to 2 shows S1 again.
                IsDynamic = false;
                _dimension = value;
                SetChanged("Dimension");
                // Each visibility is computed from Dimension, so the view must be told to re-read
                // them all.
                SetChanged("S1Visibility");
                SetChanged("S2Visibility");
                SetChanged("S3Visibility");
                SetChanged("DynamicVisibility");
            }
        }

        private int _size1;

        public int Size1
        {
            get
            {
                return _size1;
            }
            set
            {
                _size1 = value;
                SetChanged("Size1");
            }
        }

        private int _size2;

        public int Size2
        {
            get
            {
                return _size2;
            }
            set
            {
                _size2 = value;
                SetChanged("Size2");
            }
        }

        private int _size3;

        public int Size3
        {
            get
            {
                return _size3;
            }
            set
            {
                _size3 = value;
                SetChanged("Size3");
            }
        }

        private bool _isDynamic;

        public bool IsDynamic
        {
            get
            {
                return _isDynamic;
            }
            set
            {
                _isDynamic = value;
                SetChanged("IsDynamic");
                // IsDynamic only affects S1Visibility, so that is the only computed property
                // refreshed.
                SetChanged("S1Visibility");
            }
        }

        public Visibility S1Visibility
        {
            get
            {
                // S1 shows for any dimension of 1 or more unless the tag is dynamic. With
                // Dimension 1 and IsDynamic true, it is collapsed.
                if (Dimension >= 1)
                {
                    if (IsDynamic)
                    {
                        return Visibility.Collapsed;
                    }
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public Visibility S2Visibility
        {
            get
            {
                // With Dimension 2, S1 and S2 show while S3 and the dynamic option are collapsed.
                if (Dimension >= 2)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public Visibility S3Visibility
        {
            get
            {
                if (Dimension == 3)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public Visibility DynamicVisibility
        {
            get
            {
                // The dynamic option applies only to one-dimensional tags.
                if (Dimension == 1)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public IList<string> TagTypes
        {
            get { return TagFactory.TagTypes; }
        }

        //############################################################# IVM ################################################################

        public static void RegisterCanSaveNewTag(CanSaveNewTagHandler handler)
        {
            // Removes an existing subscription with the same method and target first, so
            // registering the same handler twice leaves a single subscription.
            if (CanSaveNewTagEvent != null) UnregisterCanSaveNewTag(handler);
            CanSaveNewTagEvent += handler;
        }

        public static void UnregisterCanSaveNewTag(CanSaveNewTagHandler handler)
        {
            if (CanSaveNewTagEvent != null)
            {
                Delegate[] delegates = CanSaveNewTagEvent.GetInvocationList();
                foreach (Delegate del in delegates)
                {
                    // Matching on Method and Target lets a newly created delegate for the same
                    // method and object remove the stored one.
                    if (del.Method == handler.Method && del.Target == handler.Target)
                    {
                        CanSaveNewTagEvent -= handler;
                    }
                }
            }
        }

        public static void RegisterUpdateNewTag(UpdateNewTagHandler handler)
        {
            if (UpdateNewTagEvent != null) UnregisterUpdateNewTag(handler);
            UpdateNewTagEvent += handler;
        }

        public static void UnregisterUpdateNewTag(UpdateNewTagHandler handler)
        {
            if (UpdateNewTagEvent != null)
            {
                Delegate[] delegates = UpdateNewTagEvent.GetInvocationList();
                foreach (Delegate del in delegates)
                {
                    if (del.Method == handler.Method && del.Target == handler.Target)
                    {
                        // Removes the delegate found in the invocation list, the one that matched
                        // on method and target.
                        UpdateNewTagEvent -= (UpdateNewTagHandler)del;
                    }
                }
            }
        }

        //############################################################# Internal ##############################################################

        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetChanged(string PropertyName)
        {
            // Without subscribers, as before the view binds, the notification is simply skipped.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }

        
    }
}
