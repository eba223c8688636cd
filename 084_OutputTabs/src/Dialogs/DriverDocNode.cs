/*
 * Holds one named entry with a check flag that starts out true. Only changes to IsChecked raise
 * PropertyChanged, so bound views follow toggles but not renames.
 */
using System.ComponentModel;

namespace OutputTabs.Dialogs
{
    public class DriverDocNode : INotifyPropertyChanged
    {
        bool isChecked;
        string name;

        public DriverDocNode(string name)
        {
            this.isChecked = true;
            this.Name = name;
        }

        public string Name
        {
            get => this.name;
            set
            {
                // Renaming raises no notification, so a view bound to Name won't refresh after a
                // change.
                if (value == this.name)
                    return;

                this.name = value;
            }
        }

        public bool IsChecked
        {
            get => this.isChecked;
            set
            {
                if (isChecked == value)
                    return;

                this.isChecked = value;
                // A parent node listens for this event to recompute its own state.
                this.SetChanged(nameof(this.IsChecked));
            }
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
