/*
 * Models a parent entry whose tri-state check is derived from its child DriverDocNode items rather
 * than stored. FillDocs builds the children and subscribes to each one, and OnDocChanged re-raises
 * each child's notification under the same property name, so toggling a child makes views re-read
 * the parent's IsChecked. Setting the parent pushes one value down to every child. Children added
 * to Docs in other ways are not subscribed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace OutputTabs.Dialogs
{
    public class DriverEditorNode : INotifyPropertyChanged
    {
        string name;
        ObservableCollection<DriverDocNode> docs;

        public DriverEditorNode(string name)
        {
            this.Name = name;
            this.Docs = new ObservableCollection<DriverDocNode>();
        }

        public string Name
        {
            get => this.name;
            set
            {
                if (value == this.name)
                    return;

                this.name = value;
            }
        }

        public bool? IsChecked
        {
            get
            {
                // Returns the shared value when all children agree, null when any differ (true,
                // false gives null), and false when there are no children.
                bool? check = null;
                foreach (DriverDocNode doc in this.Docs)
                {
                    if (check.HasValue)
                    {
                        if (check.Value != doc.IsChecked)
                            return null;
                    }
                    else
                    {
                        check = doc.IsChecked;
                    }
                }

                return check.HasValue ? check : false;
            }

            set
            {
                // A null value inverts the current state: all false gives true, while all true or
                // mixed gives false.
                bool check = value.HasValue ? value.Value : (this.IsChecked.HasValue ? !this.IsChecked.Value : false);

                foreach (DriverDocNode doc in this.Docs)
                    doc.IsChecked = check;

                // Raised even when no child changed, so the view still re-reads the derived value.
                this.SetChanged(nameof(this.IsChecked));
            }
        }

        public void FillDocs(List<string> docs, List<string> selectedDocs)
        {
            foreach (string doc in docs)
            {
                DriverDocNode node = new DriverDocNode(doc);
                // A null selection checks everything. A false value is set before subscribing, so
                // filling raises nothing on the parent.
                node.IsChecked = (selectedDocs == null) || selectedDocs.Contains(doc);
                node.PropertyChanged += this.OnDocChanged;

                this.Docs.Add(node);
            }
        }

        void OnDocChanged(object sender, PropertyChangedEventArgs e)
        {
            // The child's name "IsChecked" matches the parent's derived property.
            this.SetChanged(e.PropertyName);
        }

        public ObservableCollection<DriverDocNode> Docs
        {
            get => this.docs;
            set => this.docs = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetChanged(string PropertyName)
        {
            if (PropertyChanged == null)
                return;

            PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }
    }
}
