/*
 * Pairs a tag with a flag saying whether it may be read, with no logic.
 */
using Kernel;
using Kernel.Tag;

namespace DriverEditor.Objects
{
    public class AutoReadOnlyOnScreenItem
    {
        private ITag tag;
        private bool canRead;

        public ITag Tag { get => tag; set => tag = value; }
        public bool CanRead { get => canRead; set => canRead = value; }
    }
}
