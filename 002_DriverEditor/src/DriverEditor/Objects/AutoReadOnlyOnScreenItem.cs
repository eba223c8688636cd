using Kernel.Tag;

namespace DriverEditor.Objects
{
    /// <summary>
    /// Defines if a tag can be red or not when entering driver editor
    /// </summary>
    public class AutoReadOnlyOnScreenItem
    {
        /// <summary>
        /// Tag
        /// </summary>
        private Kernel.Tag.ITag tag;

        /// <summary>
        /// Can read
        /// </summary>
        private bool canRead = false;
        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>
        /// The tag.
        /// </value>
        public ITag Tag { get => tag; set => tag = value; }
        /// <summary>
        /// Gets or sets a value indicating whether this object can read.
        /// </summary>
        public bool CanRead { get => canRead; set => canRead = value; }
    }
}
