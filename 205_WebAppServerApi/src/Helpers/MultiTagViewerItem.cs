/*
 * Holds one column path for the viewer; the address mnemonic property is private and only
 * reachable inside the class.
 */
using Kernel.Logic;

namespace WebAppServerApi.Helpers
{
    public class MultiTagViewerItem
    {
        private string path;
        private EnumLogicalExprItemReferenceType addressMnemonic;

        public string Path
        {
            get
            {
                return path;
            }
            set
            {
                path = value;
            }
        }

        private EnumLogicalExprItemReferenceType AddressMnemonic { get => addressMnemonic; set => addressMnemonic = value; }
    }
}
