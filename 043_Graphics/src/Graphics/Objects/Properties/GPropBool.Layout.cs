using System.Windows;

namespace Graphics.Objects.Properties
{
    public partial class GPropBool
    {
        private bool isEnable = true;
        private Thickness margin = new Thickness(0);

        /// <summary>Visibility of the property's editor (the base's Visibility).</summary>
        public Visibility IsVisible
        {
            get => Visibility;
            set => Visibility = value;
        }

        /// <summary>Whether the property's editor is enabled.</summary>
        public bool IsEnable
        {
            get => isEnable;
            set
            {
                if (isEnable == value)
                    return;
                isEnable = value;
                SetChanged("IsEnable");
            }
        }

        /// <summary>Marks the bool that holds an object's "draggable" setting.</summary>
        public bool IsDraggable { get; set; }

        /// <summary>
        /// Containers switch their properties' notifications on and off with this; a bool has
        /// no sub-properties of its own to register, its own changes are always raised.
        /// </summary>
        public void SetNotificationChanges(bool subscribed)
        {
        }

        /// <summary>Margin of the property's editor (as GPropCombo.Margin).</summary>
        public Thickness Margin
        {
            get => margin;
            set
            {
                if (margin == value)
                    return;
                margin = value;
                SetChanged("Margin");
            }
        }
    }
}
