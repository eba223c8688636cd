using System;
using System.ComponentModel;

namespace Editors.Controls
{
    /// <summary>
    /// One row of a TagsGrid: a tag of a document (name, type, communication settings) as the grid
    /// shows and edits it.
    /// </summary>
    public partial class TagsListItem : INotifyPropertyChanged, IDisposable, ICloneable
    {
        private string tag = "";
        private string item = "";
        private string comment = "";
        private string unit = "";
        private string error = "";
        private string format = "";
        private string hiEngineering = "";
        private string loEngineering = "";
        private string hiHiLimit = "";
        private string hiLimit = "";
        private string loLimit = "";
        private string loLoLimit = "";
        private TGAction action = TGAction.New;

        /// <summary>The tag's name.</summary>
        public string Tag
        {
            get { return tag; }
            set { tag = value; OnPropertyChanged("Tag"); OnPropertyChanged("IsEmpty"); }
        }

        /// <summary>The communication item (address) the tag reads and writes.</summary>
        public string Item
        {
            get { return item; }
            set { item = value; OnPropertyChanged("Item"); OnPropertyChanged("IsEmpty"); }
        }

        public string Comment
        {
            get { return comment; }
            set { comment = value; OnPropertyChanged("Comment"); }
        }

        public string Unit
        {
            get { return unit; }
            set { unit = value; OnPropertyChanged("Unit"); }
        }

        /// <summary>The display format of the tag's value.</summary>
        public string Format
        {
            get { return format; }
            set { format = value; OnPropertyChanged("Format"); }
        }

        /// <summary>The upper and lower ends of the engineering range.</summary>
        public string HiEngineering
        {
            get { return hiEngineering; }
            set { hiEngineering = value; OnPropertyChanged("HiEngineering"); }
        }

        public string LoEngineering
        {
            get { return loEngineering; }
            set { loEngineering = value; OnPropertyChanged("LoEngineering"); }
        }

        /// <summary>The limits of the tag's limit alarms.</summary>
        public string HiHiLimit
        {
            get { return hiHiLimit; }
            set { hiHiLimit = value; OnPropertyChanged("HiHiLimit"); }
        }

        public string HiLimit
        {
            get { return hiLimit; }
            set { hiLimit = value; OnPropertyChanged("HiLimit"); }
        }

        public string LoLimit
        {
            get { return loLimit; }
            set { loLimit = value; OnPropertyChanged("LoLimit"); }
        }

        public string LoLoLimit
        {
            get { return loLoLimit; }
            set { loLoLimit = value; OnPropertyChanged("LoLoLimit"); }
        }

        /// <summary>The validation message of the row; empty when the row is valid.</summary>
        public string Error
        {
            get { return error; }
            set { error = value; OnPropertyChanged("Error"); OnPropertyChanged("HasError"); }
        }

        public bool HasError
        {
            get { return !string.IsNullOrEmpty(error); }
        }

        /// <summary>A row with neither tag nor item (the grid's new-row placeholder).</summary>
        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(tag) && string.IsNullOrEmpty(item); }
        }

        /// <summary>What the pending save does with the row's tag.</summary>
        public TGAction Action
        {
            get { return action; }
            set { action = value; OnPropertyChanged("Action"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        public void Dispose()
        {
            PropertyChanged = null;
        }
    }
}
