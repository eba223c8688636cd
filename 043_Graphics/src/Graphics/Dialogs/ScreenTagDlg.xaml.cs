/*
 * A WPF window that shows a set of tag names, each mapped to a tag type, as a list of
 * ScreenTagDetails rows. The constructor turns the given dictionary into that list. Reading
 * ScreenTags builds a new dictionary from the list's current rows. OK and Cancel set DialogResult,
 * which closes a window opened with ShowDialog.
 */
using System.Collections.Generic;
using System.Windows;

using WPFHelpers;

namespace Graphics.Dialogs {
    /// <summary>
    /// Interaction logic for ScreenTagDlg.xaml
    /// </summary>
    public partial class ScreenTagDlg : Window {
        private List<ScreenTagDetails> listDetails;


        public ScreenTagDlg(Dictionary<string, string> screenTags) {
            // This runs before InitializeComponent, so ListDetails is already filled when the XAML
            // loads. A null dictionary throws in the setter's loop.
            ScreenTags = screenTags;
            this.InitializeComponent();
            ConfigurationHelper.SetWindowImage(this, "Suite");
        }

        private void OkButton_Click(object sender, RoutedEventArgs e) {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
        }

        public List<ScreenTagDetails> ListDetails {
            get {
                return listDetails;
            }
            private set {
                listDetails = value;
            }
        }

        public Dictionary<string, string> ScreenTags {
            get {
                Dictionary<string, string> result = new Dictionary<string, string>();

                // Each row writes over any earlier row with the same name, so rows (A,x) and (A,y)
                // give {A: y}. A null TagName throws.
                foreach (ScreenTagDetails td in this.ListDetails) {
                    result[td.TagName] = td.TagType;
                }

                return result;
            }
            private set {
                ListDetails = new List<ScreenTagDetails>();

                foreach (KeyValuePair<string, string> kvp in value) {
                    ListDetails.Add(new ScreenTagDetails() {
                        TagName = kvp.Key,
                        TagType = kvp.Value
                    });
                }
            }
        }
    }

    public class ScreenTagDetails {
        private string tagName;

        public string TagName {
            get {
                return tagName;
            }
            set {
                tagName = value;
            }
        }
        private string tagType;

        public string TagType {
            get {
                return tagType;
            }
            set {
                tagType = value;
            }
        }
    }
}
